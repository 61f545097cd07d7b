// Tests: the player starts the game: Splash loads the tables, then the home screen offers its start button.
using Xunit;

namespace Game.Tests
{
	public class StartTest
	{
		[Fact]
		public void BootShowsMenuWithStartButton()
		{
			var shown = new Play().Run("wait 3", "show");
			Assert.StartsWith("scene Menu", shown);
			Assert.Contains("BtStart/Label: label \"TAP TO START\"", shown);
		}
	}
}
