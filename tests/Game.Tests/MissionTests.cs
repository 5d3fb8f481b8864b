using System;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MissionTests : PlayTest
	{
		static VehShip Aircraft { get { return GameMode.instance.GlobalPlayer.Vehicle; } }

		/// <summary>Turns the aircraft with the mouse toward a point until it is within the given distance.</summary>
		static void FlyTo(Host host, Vector3 point, float distance)
		{
			for (int i = 0; i < 400 && Vector3.Distance(Aircraft.transform.position, point) > distance; i++)
			{
				var to = point - Aircraft.transform.position;
				float angle = Mathf.DeltaAngle(Aircraft.transform.eulerAngles.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
				host.Execute("mouse " + (int)(640 + Mathf.Clamp(angle * 6f, -300f, 300f)) + " 360");
				host.Execute("wait 0.2");
			}
			host.Execute("mouse 640 360");
		}

		[Fact]
		public void TheFirstRunsTutorialShowsItsStepsTicksTheTasksAndCompletes()
		{
			Environment.SetEnvironmentVariable("UNITY_PLATFORM", "LinuxPlayer");
			var host = Host.Start(Scenes.First);
			host.Execute("wait 10");
			Assert.Equal("Training", Application.loadedLevelName);
			Assert.True(Shown("TutorialTakeOff"));
			host.Execute("click Tutorial");
			host.Execute("key W 1");
			host.Execute("wait 13");
			Assert.Equal("Move to NAV-POINTS", TextOf("Task(Clone)/Text"));
			host.Execute("click Tutorial");
			host.Execute("wait 15");
			Assert.Equal("Destroy all enemy ships", TextOf("Task(Clone)/Text"));
			host.Execute("click Tutorial");
			host.Execute("key Mouse0 10");
			Assert.Equal("Land your aircraft on flying fortress", TextOf("Task(Clone)/Text"));
			FlyTo(host, UnityEngine.Object.FindObjectOfType<Mothership>().LandingWay[0].position, 90f);
			host.Execute("key C");
			Assert.False(Shown("Task(Clone)"));
			host.Execute("wait 8");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}
	}
}
