using Xunit;

namespace Game.Tests
{
	public class BootTests
	{
		[Fact]
		public void SplashGivesWayToTheMenu()
		{
			using (Run run = new Run())
			{
				string boot = run.Do("wait 10");
				Assert.Contains("controlScheme= MOUSE_KEYBOARD", boot);
				Assert.Equal(0, UnityEngine.Application.loadedLevel);
				Assert.Equal(MenuHandler.MenuStates.SPLASH, MenuHandler.instance.state);
				string menu = run.Do("press Space", "wait 120");
				Assert.Contains("LoadMenu", menu);
				Assert.Equal(1, UnityEngine.Application.loadedLevel);
				Assert.Equal(MenuHandler.MenuStates.MAINMENU, MenuHandler.instance.state);
			}
		}
	}
}
