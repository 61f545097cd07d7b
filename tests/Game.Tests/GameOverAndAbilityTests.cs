// Tests: game over by a declined time-up board, the shop's way home after a Map4 game over, and a versus hero's MAGNET ability.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GameOverAndAbilityTests
	{
		// A new player past the shop tutorials, playing world-level as MapDetail starts it, without the countdown.
		static Play Stage(int world, int level)
		{
			var p = new Play();
			PlayerPrefs.SetInt("IsTutShop", 1);
			PlayerPrefs.SetInt("IsTutShop1", 1);
			p.Run("frames 2");
			MapDetail.selectedMap = world;
			MapDetail.selectedLevel = level;
			Engine.LoadScene(world > 0 ? "Map" + world : "Map");
			p.Run("frames 1", "tap GameStart Deactive", "tap GameManager StartGame");
			return p;
		}

		// The time-up board declined, or its video failing, ends the game as time up.
		[Theory]
		[InlineData("tap BtNo")]
		[InlineData("tap AskBoard OnFail")]
		public void DecliningTheTimeUpBoardShowsTimeUp(string decline)
		{
			var p = Stage(0, 1);
			GameManager.instance.clearTime = .5f;
			Assert.Contains("UI/GameOver/Reason: sprite timeup", p.Run("wait .6", decline, "show"));
		}

		// The shop opened from a Map4 game over goes home to the world map.
		[Fact]
		public void ShopAfterAMap4GameOverGoesHomeToMapSelect()
		{
			var p = Stage(4, 1);
			p.Run("tap Hero SuddenDeath", "tap BtNo", "tap BtUpgrade", "wait 3");
			Assert.StartsWith("scene MapSelect", p.Run("tap BtHome", "wait 3", "show"));
		}

		// In a versus match (a room of this process alone) a hero with the MAGNET ability has its magnet on.
		[Fact]
		public void VersusHeroWithMagnetAbilityTurnsItsMagnetOn()
		{
			PhotonNetwork.offlineMode = true;
			try {
				var p = new Play();
				PlayerPrefs.SetInt("HeroIndex", (int)PlayerData.TYPE.MONEY);
				p.Run("wait 3");
				GameData.Instance.listChar["MONEY"].listLevel[0].abilityType = "MAGNET";
				p.Run("tap BtMulti", "tap BtLogin", "wait 1", "tap BtCreate", "wait 1");
				Engine.LoadScene("Multi1");
				p.Run("frames 1", "tap PunNetwork Ready", "frames 2");
				Assert.IsType<PlayerControllerMulti>(PlayerController.instance);
				Assert.True(PlayerController.instance.magnet.activeSelf);
			}
			finally { PhotonNetwork.offlineMode = false; }
		}
	}
}
