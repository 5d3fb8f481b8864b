// Stand-in for the web page that hosts the game in a browser (the social network's JavaScript side): it logs what the
// game asks of it. The game runs in a standalone player here, so the page has no address.
using System.Linq;
using UnityEngine;

namespace Browser
{
	public static class Page
	{
		public static string Url { get; set; } = "";

		public static void OpenURL(string url) { Debug.Log("[browser] open " + url); }
		public static void Call(string functionName, object[] args)
		{
			Debug.Log("[browser] " + functionName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => System.Convert.ToString(a))) + ")");
		}
		public static void Eval(string script) { Debug.Log("[browser] eval " + script); }
	}
}
