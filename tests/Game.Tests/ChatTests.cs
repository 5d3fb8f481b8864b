using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The battle chat of an offline room: the local player, named Pilot, is the only one, so it names itself.</summary>
	public class ChatTests : PlayTest
	{
		Host Battle(int moderator, int vip)
		{
			// The single player record takes status_adm and status_vip from the arguments, as 0 or
			// 1. The rest of the profile stays fixed.
			File.WriteAllText(ServerData, "{\"players\":[{\"uid\":\"offline_device-1\",\"nick\":\"Pilot\",\"money\":1000,\"gold\":100,\"status_adm\":" + moderator + ",\"status_vip\":" + vip + "}],\"fleets\":[]}");
			PlayerPrefs.SetString(PlayerName.PLAYER_NAME_PREFIX, "Pilot");
			var host = QuickGame("QuickDMButton");
			return host;
		}

		static void Say(Host host, string text)
		{
			host.Execute("key K");
			host.Execute("type ChatInput " + text);
			host.Execute("key Return");
		}

		static string[] Messages { get { return Object.FindObjectsOfType<UIChatMessage>().Select(m => m.ChatMessage.text).ToArray(); } }

		[Fact]
		public void AModeratorsMessagesAreMarkedAdminAndItsCommandsMuteKickAndBanTheNamedPlayer()
		{
			var host = Battle(1, 0);
			Say(host, "hello");
			Assert.Equal("[ff0000] [#01 'Pilot'] [ADMIN] [ffffff]hello", Assert.Single(Messages));
			// An empty line must not add a message, so exactly one message remains.
			Say(host, "");
			Assert.Single(Messages);
			Say(host, "!m Pilot");
			host.Execute("wait 1");
			// A mute of the named player, here the local one, shows the ban notice in the input
			// label and stops K from selecting the chat.
			Assert.StartsWith("Chat was Banned at: 11", Object.FindObjectOfType<UIChatbox>().ChatInput.label.text);
			host.Execute("key K");
			Assert.False(Object.FindObjectOfType<UIChatbox>().GetSelectChat());

			// Each command needs a fresh battle, because both kick and ban send the local player
			// back to MainMenu.
			foreach (var command in new[] { "!k Pilot", "!b Pilot" })
			{
				host = Battle(1, 0);
				Say(host, command);
				host.Execute("wait 1");
				Assert.Equal("MainMenu", Application.loadedLevelName);
			}
		}

		[Fact]
		public void APlayersMessagesAreMarkedVipAndTheModeratorCommandsDoNothing()
		{
			var host = Battle(0, 1);
			Say(host, "!m Pilot");
			Say(host, "!k Pilot");
			host.Execute("wait 1");
			// The shortest message is the !m line sent as plain text. With only two messages and
			// the battle scene still loaded, neither command took effect.
			Assert.Equal("[ffff00] [#01 'Pilot'] [VIP] [ffffff]!m Pilot", Messages.OrderBy(m => m.Length).First());
			Assert.Equal(2, Messages.Length);
			Assert.Contains(Application.loadedLevelName, new[] { "Harbour", "Canyon" });
		}
	}
}
