using Play;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BootTests : PlayTest
	{
		[Fact]
		public void SplashLastsItsTimeThenTrainingOnFirstRunAndMainMenuAfterRestart()
		{
			// The splash holds Preloader until between 4.9 and 5.1 seconds. A first run then goes
			// to Training, and any later start goes to MainMenu.
			var host = Host.Start("Preloader");
			host.Execute("wait 4.9");
			Assert.Equal("Preloader", Application.loadedLevelName);
			host.Execute("wait 0.2");
			Assert.Equal("Training", Application.loadedLevelName);

			host = Host.Start("Preloader");
			host.Execute("wait 5.1");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}

		[Fact]
		public void BlackBirdPreloaderGoesStraightToMainMenu()
		{
			var host = Host.Start("BB_Preloader");
			host.Execute("wait 0.02");
			Assert.Equal("MainMenu", Application.loadedLevelName);
		}
	}
}
