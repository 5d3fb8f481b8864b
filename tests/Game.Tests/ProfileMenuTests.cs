using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ProfileMenuTests : PlayTest
	{

		[Fact]
		public void FreeGoldIsAddedThenTheButtonCountsDownAndTheDayTimerIsKept()
		{
			var host = Host.Start("MainMenu");
			host.Execute("click GetGoldButton");
			host.Execute("wait 1");
			// One click raises gold to 2 and starts a 60 s countdown. A click during the countdown
			// adds nothing.
			Assert.Equal("2", TextOf("Gold/Value"));
			Assert.Equal("59", TextOf("GetGoldButton/Text"));
			host.Execute("click GetGoldButton");
			host.Execute("wait 59");
			Assert.Equal("GET GOLD", TextOf("GetGoldButton/Text"));
			Assert.Equal("2", TextOf("Gold/Value"));
			// The day timer reads 86341 here and 86340 after a restart, so it is saved and
			// continues rather than resetting.
			Assert.Equal(86341, Object.FindObjectOfType<MainMenuUiDayTimer>().GetTimer());

			host = Host.Start("MainMenu");
			host.Execute("wait 1.5");
			Assert.Equal(86340, Object.FindObjectOfType<MainMenuUiDayTimer>().GetTimer());
			Assert.Equal("2", TextOf("Gold/Value"));

			// A saved start two hours back takes 7200 more off the timer, plus one for the later
			// read: 86340 − 7200 − 1.
			PlayerPrefs.SetString(MainMenuUiDayTimer.PLAYER_TIMER_SAVED, System.DateTime.UtcNow.AddHours(-2).Ticks.ToString());
			host = Host.Start("MainMenu");
			host.Execute("wait 1.5");
			Assert.Equal(86340 - 7200 - 1, Object.FindObjectOfType<MainMenuUiDayTimer>().GetTimer());
		}

		[Fact]
		public void RaisingASkillSpendsPointsAndWithoutEnoughPointsItIsRefused()
		{
			// Experience rank 1 costs one of the 3 points. Gunnery is then refused, so its rank 1
			// costs more than the 2 left.
			PlayerPrefs.SetInt("SkillPoints", 3);
			var host = Host.Start("MainMenu");
			host.Execute("click SkillsButton");
			host.Execute("wait 0.1");
			host.Execute("click Experience");
			host.Execute("click IncreseButton");
			Assert.Equal("2", TextOf("PlayerInfo/SkillPoints"));
			Assert.Equal("Rank 1", TextOf("SkillRank"));
			Assert.Contains("<color=yellow>4</color>", TextOf("SkillDescription"));

			host.Execute("click Gunnery");
			host.Execute("click IncreseButton");
			Assert.Equal("Rank 0", TextOf("SkillRank"));
			Assert.Equal("2", TextOf("PlayerInfo/SkillPoints"));

			Host.Start("MainMenu");
			// The bought rank is saved and comes back after a restart.
			Assert.Equal(1, SkillSystem.Instance.GetSkill("Experience").Level);
		}

		[Fact]
		public void ASkillStopsAtItsLastLevelAndKeepsThePoints()
		{
			PlayerPrefs.SetInt("SkillPoints", 10);
			var host = Host.Start("MainMenu");
			host.Execute("click SkillsButton");
			host.Execute("wait 0.1");
			host.Execute("click Experience");
			// One click past MaxLevel must spend nothing: 10 points leave 10 − MaxLevel, one per
			// level.
			for (int i = 0; i < SkillBase.MaxLevel + 1; i++) host.Execute("click IncreseButton");
			Assert.Equal("Rank " + SkillBase.MaxLevel, TextOf("SkillRank"));
			Assert.Equal((10 - SkillBase.MaxLevel).ToString(), TextOf("PlayerInfo/SkillPoints"));
		}

		[Fact]
		public void OwnChatMessagesAreMarkedBannedWordsReplacedAndEmptyLinesNotSent()
		{
			var host = Host.Start("MainMenu");
			host.Execute("wait 0.1");
			host.Execute("type ChatInput hello pilots");
			host.Execute("click SendButton");
			host.Execute("type ChatInput you IDIOT");
			host.Execute("click SendButton");
			host.Execute("type ChatInput    ");
			host.Execute("click SendButton");
			host.Execute("wait 0.1");
			var lines = Object.FindObjectsOfType<MainMenuUiChatMessage>().Select(m => m._messageText.text).ToList();
			// Two lines exist beforehand, and the two sent lines follow. The blank line is never
			// sent.
			Assert.Equal(4, lines.Count);
			Assert.StartsWith("<color=grey>(You)</color> <color=orange>" + Object.FindObjectOfType<PlayerName>().Name, lines[2]);
			Assert.EndsWith(": hello pilots", lines[2]);
			// A banned word replaces the whole text with the red marker.
			Assert.EndsWith(": <color=red>* 审查 *</color>", lines[3]);
		}
	}
}
