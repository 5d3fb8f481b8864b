// Stand-in for the web page that hosts the game in a browser: the social network's JavaScript API (Odnoklassniki's FAPI)
// and the page's helpers. It logs what the game asks of it and runs the scripts it knows, answering as the page would
// through SendMessage on the game's object, at the start of the next frame. Its user and friends are plain data that a
// host or test may change. The page exists only in a web build; nobody pays, so every payment dialog is cancelled.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Browser
{
	/// <summary>A user of the social network as the page knows it.</summary>
	public class SocialUser
	{
		public string Id;
		public string FirstName;
		public string LastName;
		public string SmallPhoto;
		public string BigPhoto;
		/// <summary>Has the game installed.</summary>
		public bool PlaysGame;
	}

	public static class Page
	{
		const string Host = "ok.example";

		static readonly Regex Message = new Regex(@"SendMessage\(\s*'(?<object>[^']*)'\s*,\s*'(?<method>[^']*)'\s*,\s*'(?<value>[^']*)'\s*\)");
		static readonly Regex FapiTest = new Regex(@"if\s*\(\s*typeof\s+FAPI\s*!=\s*""undefined""\s*\)\s*\{(?<then>.*?)\}\s*else\s*\{(?<else>.*?)\}", RegexOptions.Singleline);
		static readonly Regex CallbackDefinition = new Regex(@"function\s+API_callback\s*\([^)]*\)\s*\{[^}]*?SendMessage\(\s*'(?<object>[^']*)'", RegexOptions.Singleline);
		static readonly Regex Init = new Regex(@"FAPI\.init\((?<server>[^,]*),(?<connection>[^,]*),\s*function\s*\(\s*\)\s*\{(?<success>.*?)\}\s*,\s*function\s*\(\s*\w*\s*\)\s*\{(?<failure>.*?)\}\s*\)", RegexOptions.Singleline);
		static readonly Regex RequestParameter = new Regex(@"^\s*rParams\[\s*'(?<name>[^']*)'\s*\]\s*$");
		static readonly Regex ClientCall = new Regex(@"FAPI\.Client\.call\((?<parameters>\{.*?\})\s*,\s*function\s*\(\s*status\s*,\s*data\s*,\s*error\s*\)(?<body>.*)", RegexOptions.Singleline);
		static readonly Regex ResultMessage = new Regex(@"SendMessage\(\s*'(?<object>[^']*)'\s*,\s*'(?<method>[^']*)'\s*,\s*\$\.toJSON\(\{\s*rId\s*:\s*""(?<id>[^""]*)""\s*,\s*(?<key>\w+)\s*:\s*(?<value>\w+)\s*\}\)\)");
		static readonly Regex ShowPayment = new Regex(@"FAPI\.UI\.showPayment\(");

		static string url;
		static string callbackObject;

		public static SocialUser User { get; set; } = new SocialUser
		{
			Id = "570000000001", FirstName = "Anna", LastName = "Smirnova", PlaysGame = true,
			SmallPhoto = "https://i." + Host + "/570000000001/50.jpg", BigPhoto = "https://i." + Host + "/570000000001/128.jpg",
		};

		public static List<SocialUser> Friends { get; set; } = new List<SocialUser>
		{
			new SocialUser
			{
				Id = "570000000002", FirstName = "Boris", LastName = "Orlov", PlaysGame = true,
				SmallPhoto = "https://i." + Host + "/570000000002/50.jpg", BigPhoto = "https://i." + Host + "/570000000002/128.jpg",
			},
			new SocialUser
			{
				Id = "570000000003", FirstName = "Vera", LastName = "Kozlova",
				SmallPhoto = "https://i." + Host + "/570000000003/50.jpg", BigPhoto = "https://i." + Host + "/570000000003/128.jpg",
			},
		};

		/// <summary>
		/// The page's address. In a web build it is by default the game's page with the session parameters of User (the
		/// game reads them once, so set User before it starts); elsewhere there is no page and no address.
		/// </summary>
		public static string Url
		{
			get { return url ?? (InBrowser ? DefaultUrl() : ""); }
			set { url = value; }
		}

		static bool InBrowser
		{
			get
			{
				var p = Application.platform;
				return p == RuntimePlatform.WebGLPlayer || p == RuntimePlatform.OSXWebPlayer || p == RuntimePlatform.WindowsWebPlayer;
			}
		}

		static string DefaultUrl()
		{
			var parameters = new[]
			{
				"api_server=" + Uri.EscapeDataString("https://api." + Host + "/"),
				"apiconnection=" + "512000000001_1500000000000",
				"application_key=CBABLACKBIRD",
				"authorized=1",
				"logged_user_id=" + Uri.EscapeDataString(User.Id),
				"session_key=" + Uri.EscapeDataString("session-" + User.Id),
				"session_secret_key=" + Uri.EscapeDataString("secret-" + User.Id),
			};
			return "https://" + Host + "/game/blackbird?" + string.Join("&", parameters);
		}

		static string UrlParameter(string name)
		{
			string address = Url;
			int query = address.IndexOf('?');
			if (query < 0) return null;
			foreach (string pair in address.Substring(query + 1).Split('#')[0].Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0 && Uri.UnescapeDataString(pair.Substring(0, eq)) == name) return Uri.UnescapeDataString(pair.Substring(eq + 1));
			}
			return null;
		}

		public static void OpenURL(string url) { Debug.Log("[browser] open " + url); }

		public static void Call(string functionName, object[] args)
		{
			Debug.Log("[browser] " + functionName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => System.Convert.ToString(a))) + ")");
		}

		public static void Eval(string script)
		{
			Debug.Log("[browser] eval " + script);
			bool served = false;

			var definition = CallbackDefinition.Match(script);
			if (definition.Success)
			{
				callbackObject = definition.Groups["object"].Value;
				served = true;
			}

			var test = FapiTest.Match(script);
			if (test.Success)
			{
				// The then branch is always taken, as if FAPI were defined; a real page without
				// FAPI would run the else branch.
				SendAll(test.Groups["then"].Value);
				served = true;
			}

			var init = Init.Match(script);
			if (init.Success)
			{
				if (!string.IsNullOrEmpty(Argument(init.Groups["server"].Value)) && !string.IsNullOrEmpty(Argument(init.Groups["connection"].Value)))
				{
					SendAll(init.Groups["success"].Value);
				}
				else
				{
					Debug.Log("[browser] FAPI.init: the page address has no api_server or apiconnection");
					SendAll(init.Groups["failure"].Value);
				}
				served = true;
			}

			var call = ClientCall.Match(script);
			if (call.Success)
			{
				ServeClientCall(call.Groups["parameters"].Value, call.Groups["body"].Value);
				served = true;
			}

			if (ShowPayment.IsMatch(script))
			{
				if (callbackObject == null)
				{
					Debug.Log("[browser] FAPI.UI.showPayment: API_callback is not defined");
				}
				else
				{
					Debug.Log("[browser] payment dialog closed without paying");
					Send(callbackObject, "ODKOnOrderCancelCallback", "");
				}
				served = true;
			}

			if (!served) Debug.Log("[browser] the page has nothing that answers this script");
		}

		static string Argument(string expression)
		{
			var parameter = RequestParameter.Match(expression);
			if (parameter.Success) return UrlParameter(parameter.Groups["name"].Value);
			return expression.Trim().Trim('\'', '"');
		}

		static void SendAll(string block)
		{
			foreach (Match m in Message.Matches(block))
				Send(m.Groups["object"].Value, m.Groups["method"].Value, m.Groups["value"].Value);
		}

		static void Send(string objectName, string method, string value)
		{
			Engine.Post(() =>
			{
				Debug.Log("[browser] SendMessage('" + objectName + "', '" + method + "', '" + value + "')");
				var target = GameObject.Find(objectName);
				if (target == null) Debug.Log("[browser] SendMessage: object " + objectName + " not found");
				else target.SendMessage(method, value);
			});
		}

		static void ServeClientCall(string parametersJson, string body)
		{
			JsonElement parameters;
			try
			{
				parameters = JsonDocument.Parse(parametersJson).RootElement;
			}
			catch (JsonException e)
			{
				Debug.Log("[browser] FAPI.Client.call: bad parameters: " + e.Message);
				return;
			}

			string method = Text(parameters, "method");
			object error = null;
			object data = null;
			switch (method)
			{
				case "friends.get":
					data = Friends.Select(f => f.Id).ToList();
					break;
				case "friends.getAppUsers":
					data = new Dictionary<string, object> { { "uids", Friends.Where(f => f.PlaysGame).Select(f => f.Id).ToList() } };
					break;
				case "users.getInfo":
					data = UsersInfo(Text(parameters, "uids"), Text(parameters, "fields"));
					break;
				// Only these three methods are answered here, while the real FAPI.Client.call
				// passes any method on to the social network's API.
				default:
					Debug.Log("[browser] FAPI.Client.call: " + method + " is not served by this page");
					error = new Dictionary<string, object> { { "error_code", 3 }, { "error_msg", "METHOD : " + method + " is not available" }, { "error_data", null } };
					break;
			}

			string variable = error == null ? "data" : "error";
			var reply = ResultMessage.Matches(body).Cast<Match>().FirstOrDefault(m => m.Groups["value"].Value == variable);
			if (reply == null)
			{
				Debug.Log("[browser] FAPI.Client.call: the callback sends nothing for " + variable);
				return;
			}
			var answer = new Dictionary<string, object> { { "rId", reply.Groups["id"].Value }, { reply.Groups["key"].Value, error ?? data } };
			Send(reply.Groups["object"].Value, reply.Groups["method"].Value, JsonSerializer.Serialize(answer));
		}

		static string Text(JsonElement parameters, string name)
		{
			JsonElement value;
			if (!parameters.TryGetProperty(name, out value)) return "";
			return value.ValueKind == JsonValueKind.String ? value.GetString() : value.ToString();
		}

		static List<Dictionary<string, object>> UsersInfo(string uids, string fields)
		{
			var known = new[] { User }.Concat(Friends).Where(u => u != null).ToList();
			var list = new List<Dictionary<string, object>>();
			foreach (string uid in uids.Split(',').Select(s => s.Trim()))
			{
				var user = known.FirstOrDefault(u => u.Id == uid);
				if (user == null) continue;
				var info = new Dictionary<string, object>();
				foreach (string field in fields.Split(',').Select(s => s.Trim()))
				{
					switch (field)
					{
						case "uid": info[field] = user.Id; break;
						case "first_name": info[field] = user.FirstName; break;
						case "last_name": info[field] = user.LastName; break;
						case "name": info[field] = (user.FirstName + " " + user.LastName).Trim(); break;
						case "pic_1": info[field] = user.SmallPhoto; break;
						case "pic_2": info[field] = user.BigPhoto; break;
					}
				}
				list.Add(info);
			}
			return list;
		}
	}
}
