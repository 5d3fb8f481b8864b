using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenuTests : PlayTest
	{

		[Fact]
		public void ButtonsSwitchPanelsEscapeGoesBackAndQuitsOnTheMainPanel()
		{
			var host = Host.Start("MainMenu");
			host.Execute("wait 0.0334");
			host.Execute("click PlayButton");
			Assert.True(Shown("Canvas/PlayGame"));
			host.Execute("click BackButton");
			host.Execute("click SettingsButton");
			host.Execute("wait 0.1");
			Assert.True(Shown("Canvas/Settings") && Shown("Canvas/TopBar"));
			Assert.False(Shown("Canvas/MainMenu"));

			host.Execute("click PremiumButton");
			Assert.True(Shown("Canvas/PremiumMenu") && Shown("GoldPage"));
			// The premium menu hides the top bar that Settings shows.
			Assert.False(Shown("Canvas/TopBar"));
			host.Execute("click CreditsTab");
			Assert.True(Shown("CreditsPage"));

			// Escape from a sub panel returns to the main panel without ending the host. Only on
			// the main panel does Escape end it.
			host.Execute("key Escape");
			host.Execute("wait 0.1");
			Assert.True(Shown("Canvas/MainMenu"));
			Assert.False(host.Done);

			host.Execute("key Escape");
			Assert.True(host.Done);
		}

		/// <summary>
		/// CreditsButton opens the premium menu on its second tab, not on the gold page.
		/// </summary>
		[Fact]
		public void PremiumCreditsOpensTheSecondTab()
		{
			var host = Host.Start("MainMenu");
			host.Execute("click CreditsButton");
			host.Execute("wait 0.1");
			Assert.True(Shown("CreditsPage"));
			Assert.False(Shown("GoldPage"));
		}

		[Fact]
		public void SavedSettingsComeBackAfterRestartAndSoundOffMutesNewSounds()
		{
			var host = Host.Start("MainMenu");
			host.Execute("click SettingsButton");
			host.Execute("wait 0.1");
			host.Execute("select RenderSettings Medium");
			host.Execute("toggle SoundCheckBox off");
			host.Execute("toggle MusicCheckBox off");
			host.Execute("toggle VoicesCheckBox off");
			host.Execute("toggle ShakeCheckBox off");
			host.Execute("toggle FxCheckBox off");
			host.Execute("toggle InverseControls on");
			Assert.True(Shown("Save"));
			// Holding F8 for half a second turns fullscreen on.
			host.Execute("key F8 0.5");
			Assert.True(BB_Settings.instance._fullscreenMode);
			// While the other sound toggles are off, turning music on must not start the
			// soundtrack.
			host.Execute("toggle MusicCheckBox on");
			host.Execute("wait 0.1");
			Assert.False(BB_AudioSys.instance._soundTrackCurrent.isPlaying);
			host.Execute("toggle MusicCheckBox off");
			host.Execute("click Save");
			Assert.False(Shown("Save"));

			host = Host.Start("MainMenu");
			var settings = BB_Settings.instance;
			// The preset is read before any wait, so it comes from saved prefs. Medium must give
			// quality level 1.
			Assert.Equal("Medium", settings.GetGraphicsPresetChange());
			host.Execute("wait 0.1");
			Assert.Equal(1, QualitySettings.GetQualityLevel());
			Assert.False(settings.GetSoundState() || settings.GetMusicState() || settings.GetVoiceState()
				|| settings.GetShakeControlState() || settings.GetFxState());
			// Gun control and intro were never toggled, so they must still be on.
			Assert.True(settings.GetGunControlState() && settings.GetIntroState());
			Assert.True(ControlSetting.InverseControls);
		}

		[Fact]
		public void PickingALanguageTranslatesTheMenuAndAnUnknownOneIsRefused()
		{
			var host = Host.Start("MainMenu");
			host.Execute("click SettingsButton");
			host.Execute("wait 0.1");
			host.Execute("click Russian");
			Assert.Equal("НАЗАД", TextOf("Canvas/Settings/BackButton/Text"));
			// German is refused, so the language stays Russian and the main menu is translated
			// after Back.
			host.Execute("click German");
			Assert.Equal("Russian", I2.Loc.LocalizationManager.CurrentLanguage);
			host.Execute("click BackButton");
			host.Execute("wait 0.1");
			Assert.Equal("ИГРАТЬ", TextOf("PlayButton/Text"));
		}
	}
}
