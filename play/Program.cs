using System;
using UnityEngine;

namespace Play
{
	/// <summary>The start: plays the engine's part, from the first scene (or the scene named on the command line), taking typed commands.</summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			var host = Host.Start(args.Length > 0 ? args[0] : Scenes.First);
			bool echo = Console.IsInputRedirected;
			string line;
			while (!host.Done && (line = Console.ReadLine()) != null)
			{
				if (echo && line.Trim().Length > 0) Console.WriteLine("> " + line);
				host.Execute(line);
			}
			Application.Quit();
			return 0;
		}
	}
}
