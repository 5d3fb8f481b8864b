// Stand-in for the Java side of the Android build (the ad and exit SDK behind the class edu.Ka): it logs what it was asked
// and does what the host can do of it. exit ends the player.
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
		};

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
