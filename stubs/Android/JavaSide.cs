// Stand-in for the Java side of the Android build (the ad and exit SDK behind the class edu.Ka): it logs what it was asked
// and does what the host can do of it. exit ends the player; there is never an ad to show, and a video's callback is
// answered "adfail".
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Android
{
	public static class JavaSide
	{
		static readonly Dictionary<string, Func<object[], object>> methods = new Dictionary<string, Func<object[], object>>
		{
			{ "edu.Ka.closeBanner", args => null },
			{ "edu.Ka.exit", args => { Application.Quit(); return null; } },
			{ "edu.Ka.toast", args => { Debug.Log("[java] toast: " + args[0]); return null; } },
			{ "edu.Ka.isKdsReady", args => false },
			{ "edu.Ka.showKds", args => { NoAd(args); return null; } },
		};

		/// <summary>
		/// The SDK answers a callback of the form "object,method,argument" by sending "adfail" to that method, a frame later;
		/// for a bare object name it only logs.
		/// </summary>
		static void NoAd(object[] args)
		{
			Debug.Log("[java] no ad to show");
			var callback = (args.Length > 2 ? Convert.ToString(args[2]) : "").Split(',');
			if (callback.Length == 3)
				Engine.Post(() => { var go = GameObject.Find(callback[0]); if (go != null) go.SendMessage(callback[1], "adfail"); });
		}

		public static object CallStatic(string className, string methodName, object[] args)
		{
			string name = className + "." + methodName;
			Debug.Log("[java] " + name + "(" + string.Join(", ", (args ?? new object[0]).Select(a => Convert.ToString(a))) + ")");
			Func<object[], object> method;
			if (methods.TryGetValue(name, out method)) return method(args);
			Debug.Log("[java] no such method: " + name);
			return null;
		}
	}
}
