// Stand-in for the game's PHP server (getprofile4.php, leads50.php, buyitem_new.php and the other scripts that
// PhpVersionTest posts to, and the server time that ServerTiming asks for). It answers over real HTTP on 127.0.0.1, checks each request's hash as the PHP side does,
// and keeps players and fleets in a plain indented JSON file that may be edited by hand (or in memory only).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Web;

namespace GameServer
{
	public static class Server
	{
		const int NewPlayerMoney = 1000;
		const int NewPlayerGold = 100;

		// Every item field of ProfileFromServer, in its order.
		static readonly string[] ItemFields =
		{
			"item_c_ch", "item_c_xa", "item_c_su27", "item_c_yf23", "item_c_f22", "item_c_f35", "item_c_su", "item_c_f117",
			"item_c_f184", "item_c_pakfa", "item_c_x12", "item_c_x12b",
			"item_h_m201", "item_h_m2013", "item_h_m301", "item_h_m401", "item_h_atw", "item_h_atw2", "item_h_at1", "item_h_at2",
			"item_h_gau16", "item_h_gaud", "item_h_x1", "item_h_x2", "item_h_x3", "item_h_gauh", "item_h_gaudp", "item_h_gauss",
			"item_h_rail", "item_h_hf1", "item_h_stg", "item_h_stg2", "item_h_stg3", "item_h_tpst", "item_h_tpst2", "item_h_tpst3",
			"item_h_m2", "item_h_m3", "item_h_m4", "item_h_f1", "item_h_ax4", "item_h_r1", "item_h_r2", "item_h_c12",
			"item_a_sr", "item_a_sr2", "item_a_ik2",
			"item_h_clr_r", "item_h_clr_b", "item_h_clr_camo1", "item_h_clr_yel",
			"item_c_clr_ak", "item_yf23_clr_b", "item_su_clr_w", "item_f184_clr_ph", "item_f184_clr_w", "item_pakfa_clr_r",
			"item_rkit",
		};

		// The items that OnGetProfile puts into the answer's hash, in its order.
		static readonly string[] HashedItems =
		{
			"item_c_ch", "item_c_xa", "item_c_su27", "item_c_yf23", "item_c_f22", "item_c_f35", "item_c_su", "item_c_f117",
			"item_c_f184", "item_c_pakfa", "item_h_m201", "item_h_m301", "item_h_atw", "item_h_at1", "item_h_gau16", "item_h_hf1",
			"item_h_stg", "item_h_tpst", "item_h_clr_r", "item_h_clr_b", "item_h_clr_camo1", "item_h_clr_yel",
		};

		// The fields each script's hash takes between the user id and rnd.
		static readonly Dictionary<string, string[]> HashedFields = new Dictionary<string, string[]>
		{
			{ "getprofile4.php", new string[0] },
			{ "leads50.php", new string[0] },
			{ "createfleet.php", new string[0] },
			{ "getfleet.php", new string[0] },
			{ "setprofile_new_end3.php", new[] { "money_plus", "gold_plus", "frags", "deaths" } },
			{ "setconsumable.php", new[] { "item_rkit" } },
			{ "banself.php", new[] { "item_rkit" } },
			{ "setname.php", new string[0] },
			{ "setpremium.php", new[] { "gold" } },
			{ "seteq.php", new string[0] },
			{ "findplayer.php", new[] { "nick" } },
			{ "buyitem_new.php", new[] { "price", "priceGold", "cnt", "itemidx" } },
			{ "convmng.php", new[] { "cnvmoney", "cnvgold" } },
		};

		class Player
		{
			public string uid = "";
			public string nick = "";
			public string fleet = "";
			public int money;
			public int gold;
			public int frags;
			public int deaths;
			public int status_ban;
			public int status_vip;
			public int status_adm;
			public string smx = "";
			public Dictionary<string, int> items = new Dictionary<string, int>();
		}

		class Fleet
		{
			public string fleet_id = "";
			public string name = "";
			public string user0 = "";
		}

		class Data
		{
			public List<Player> players = new List<Player>();
			public List<Fleet> fleets = new List<Fleet>();
		}

		class BadRequest : Exception
		{
			public BadRequest(string message) : base(message) { }
		}

		static readonly JsonSerializerOptions FileOptions = new JsonSerializerOptions
		{
			IncludeFields = true,
			WriteIndented = true,
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
			NumberHandling = JsonNumberHandling.AllowReadingFromString,
			ReadCommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true,
		};
		static readonly JsonSerializerOptions AnswerOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		static readonly object gate = new object();
		static HttpListener listener;
		static string baseUrl;
		static string file;
		static string key = "";
		static Data data = new Data();

		public static string Start(string dataFile, string hashKey)
		{
			lock (gate)
			{
				file = dataFile;
				key = hashKey ?? "";
				data = Load();
				if (listener == null)
				{
					var probe = new TcpListener(IPAddress.Loopback, 0);
					probe.Start();
					int port = ((IPEndPoint)probe.LocalEndpoint).Port;
					probe.Stop();

					listener = new HttpListener();
					listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
					listener.Start();
					baseUrl = "127.0.0.1:" + port + "/";
					new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start();
				}
				return baseUrl;
			}
		}

		static Data Load()
		{
			if (string.IsNullOrEmpty(file) || !File.Exists(file)) return new Data();
			var loaded = JsonSerializer.Deserialize<Data>(File.ReadAllText(file), FileOptions) ?? new Data();
			loaded.players = (loaded.players ?? new List<Player>()).Where(p => p != null).ToList();
			loaded.fleets = (loaded.fleets ?? new List<Fleet>()).Where(f => f != null).ToList();
			foreach (var p in loaded.players)
			{
				p.uid = p.uid ?? "";
				p.nick = p.nick ?? "";
				p.fleet = p.fleet ?? "";
				p.smx = p.smx ?? "";
				p.items = p.items ?? new Dictionary<string, int>();
			}
			return loaded;
		}

		static void Save()
		{
			if (string.IsNullOrEmpty(file)) return;
			string dir = Path.GetDirectoryName(Path.GetFullPath(file));
			Directory.CreateDirectory(dir);
			File.WriteAllText(file + ".tmp", JsonSerializer.Serialize(data, FileOptions));
			File.Move(file + ".tmp", file, true);
		}

		static void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}

				int status = 200;
				string answer;
				try
				{
					string body;
					using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
					lock (gate) answer = Handle(context.Request.Url.AbsolutePath.TrimStart('/'), HttpUtility.ParseQueryString(body), ref status);
				}
				catch (BadRequest e)
				{
					status = 400;
					answer = e.Message;
				}
				catch (Exception e)
				{
					status = 500;
					answer = e.GetType().Name + ": " + e.Message;
				}

				try
				{
					byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "");
					context.Response.StatusCode = status;
					context.Response.ContentType = "text/plain; charset=utf-8";
					context.Response.ContentLength64 = bytes.Length;
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
				catch (Exception)
				{
				}
			}
		}

		static string Handle(string script, NameValueCollection form, ref int status)
		{
			if (script == "servertime.php") return Text((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
			string[] hashed;
			if (!HashedFields.TryGetValue(script, out hashed))
			{
				status = 404;
				return "404 Not Found";
			}
			if (script == "setprofile_new_end3.php" || script == "buyitem_new.php") form = Args(form["args"]);

			string uid = form[script == "createfleet.php" || script == "getfleet.php" ? "fleet_id" : "user_id"] ?? "";
			string rnd = form["rnd"] ?? "";
			var hashText = new StringBuilder(uid + "-");
			foreach (string field in hashed) hashText.Append(form[field] + "-");
			hashText.Append(rnd + "-" + key);
			if (Md5(hashText.ToString()) != form["hash"]) return "incorrect hash";
			if (uid == "") throw new BadRequest("no user_id");

			Player p = Find(uid);
			if (p == null)
			{
				p = new Player { uid = uid, money = NewPlayerMoney, gold = NewPlayerGold };
				data.players.Add(p);
				Save();
			}

			switch (script)
			{
				case "getprofile4.php":
					if (!string.IsNullOrEmpty(form["nickname"]) && SetNick(p, form["nickname"])) Save();
					return Profile(p, rnd);
				case "leads50.php":
					return JsonSerializer.Serialize(data.players
						.OrderByDescending(o => o.frags).ThenBy(o => o.uid, StringComparer.Ordinal).Take(50)
						.Select(o => new Dictionary<string, string>
						{
							{ "user_id", o.uid }, { "nick", o.nick }, { "fleet", FleetOf(o) == null ? "" : FleetOf(o).name },
							{ "frags", Text(o.frags) }, { "status_vip", Text(o.status_vip) },
						}), AnswerOptions);
				case "createfleet.php":
				{
					string name = form["name"] ?? "";
					if (name.Trim() == "") return "empty name";
					if (p.fleet != "") return "already in fleet";
					int next = 1 + data.fleets.Select(f => f.fleet_id.StartsWith("f") && int.TryParse(f.fleet_id.Substring(1), out int n) ? n : 0).DefaultIfEmpty(0).Max();
					data.fleets.Add(new Fleet { fleet_id = "f" + next, name = name, user0 = uid });
					p.fleet = "f" + next;
					break;
				}
				case "getfleet.php":
				{
					Fleet f = FleetOf(p) ?? new Fleet();
					return JsonSerializer.Serialize(new Dictionary<string, string> { { "fleet_id", f.fleet_id }, { "name", f.name }, { "user0", f.user0 } }, AnswerOptions);
				}
				case "setprofile_new_end3.php":
					p.money += Int(form, "money_plus");
					p.gold += Int(form, "gold_plus");
					p.frags += Int(form, "frags");
					p.deaths += Int(form, "deaths");
					break;
				case "setconsumable.php":
					// The client sends the change of the count (SpendConsumables sends -1).
					p.items["item_rkit"] = Math.Max(0, Item(p, "item_rkit") + Int(form, "item_rkit"));
					break;
				case "banself.php":
					p.status_ban = Int(form, "item_rkit");
					break;
				case "setname.php":
					if (!SetNick(p, form["nick"] ?? "")) return "nick taken";
					break;
				case "setpremium.php":
				{
					int price = Int(form, "gold");
					if (price <= 0 || p.gold < price) return "not enough gold";
					p.gold -= price;
					p.status_vip = 1;
					break;
				}
				case "seteq.php":
					p.smx = form["smx"] ?? "";
					break;
				case "findplayer.php":
				{
					string nick = form["nick"] ?? "";
					return nick != "" && NickTaken(p, nick) ? "founded" : "not found";
				}
				case "buyitem_new.php":
				{
					int price = Int(form, "price"), priceGold = Int(form, "priceGold"), cnt = Int(form, "cnt");
					string item = form["itemidx"] ?? "";
					if (item == "") throw new BadRequest("no itemidx");
					if (price < 0 || priceGold < 0 || p.money < price || p.gold < priceGold) return "not enough money";
					p.money -= price;
					p.gold -= priceGold;
					if (cnt > 0) p.items[item] = Item(p, item) + cnt;
					break;
				}
				case "convmng.php":
				{
					// The client sends the gold spent as a negative number; either sign is taken as the amount spent.
					int cnvmoney = Int(form, "cnvmoney");
					long spent = Math.Abs((long)Int(form, "cnvgold"));
					if (spent == 0 || cnvmoney < 0 || p.gold < spent) return "not enough gold";
					p.gold -= (int)spent;
					p.money += cnvmoney;
					break;
				}
			}
			Save();
			return "ok";
		}

		static string Profile(Player p, string rnd)
		{
			var answer = new Dictionary<string, object>
			{
				{ "uid", p.uid }, { "fleet", p.fleet }, { "name", p.nick }, { "nick", p.nick },
				{ "money", p.money }, { "frags", p.frags }, { "gold", p.gold }, { "vip_gun1", Item(p, "vip_gun1") },
			};
			foreach (string item in ItemFields) answer[item] = Item(p, item);
			answer["status_ban"] = p.status_ban;
			answer["status_vip"] = p.status_vip;
			answer["status_adm"] = p.status_adm;
			answer["smx"] = p.smx;
			answer["rnd"] = rnd;

			var hashText = new StringBuilder(p.uid + "-" + Text(p.money) + "-" + Text(p.gold) + "-");
			foreach (string item in HashedItems) hashText.Append(Text(Item(p, item)) + "-");
			hashText.Append(rnd + "-" + key);
			answer["responseHash"] = Md5(hashText.ToString());
			return JsonSerializer.Serialize(answer, AnswerOptions);
		}

		static bool SetNick(Player p, string nick)
		{
			if (nick != "" && NickTaken(p, nick)) return false;
			p.nick = nick;
			return true;
		}

		/// <summary>Another player holds this nickname (case does not count).</summary>
		static bool NickTaken(Player p, string nick)
		{
			return data.players.Any(o => o != p && string.Equals(o.nick, nick, StringComparison.OrdinalIgnoreCase));
		}

		static Player Find(string uid) { return data.players.FirstOrDefault(p => p.uid == uid); }

		static Fleet FleetOf(Player p) { return p.fleet == "" ? null : data.fleets.FirstOrDefault(f => f.fleet_id == p.fleet); }

		static int Item(Player p, string item)
		{
			int value;
			return p.items.TryGetValue(item, out value) ? value : 0;
		}

		static string Text(int value) { return value.ToString(CultureInfo.InvariantCulture); }

		static int Int(NameValueCollection form, string name)
		{
			int value;
			if (!int.TryParse(form[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) throw new BadRequest("bad " + name);
			return value;
		}

		// The fields of the base64 JSON object in `args`: strings as they are, numbers as their JSON text.
		static NameValueCollection Args(string args)
		{
			var form = new NameValueCollection();
			try
			{
				using (var doc = JsonDocument.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(args ?? ""))))
					foreach (var property in doc.RootElement.EnumerateObject())
						form[property.Name] = property.Value.ValueKind == JsonValueKind.String ? property.Value.GetString() : property.Value.GetRawText();
			}
			catch (Exception e) when (e is FormatException || e is JsonException || e is InvalidOperationException)
			{
				throw new BadRequest("bad args");
			}
			return form;
		}

		static string Md5(string text)
		{
			var hex = new StringBuilder(32);
			foreach (byte b in MD5.HashData(Encoding.UTF8.GetBytes(text))) hex.Append(b.ToString("x2"));
			return hex.ToString();
		}
	}
}
