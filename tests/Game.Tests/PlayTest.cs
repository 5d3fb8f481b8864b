using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Each test starts with a fresh PlayerPrefs file, as a first run of the game on a new machine.</summary>
	public abstract class PlayTest : IDisposable
	{
		readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json");

		protected PlayTest() { Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs); }

		public void Dispose() { File.Delete(prefs); }
	}
}
