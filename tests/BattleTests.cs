/*
 * Battle tests, each played through text commands on a fresh engine that GameTest sets up. A
 * command either calls a method on a named object or feeds the engine contacts, touches, pointer
 * events and waits. Each test then checks which objects the scene shows, the progress and health
 * state, and the log lines the commands print. Several tests build on the same helpers:
 * KillEnemies leads into the delayed win, and LoseLevel leads into the chain of game-over panels.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleTests : GameTest
{
	[Fact]
	public void LastEnemyFallingWinsTheLevel()
	{
		PlayDesert1();
		KillEnemies();
		// A one-second wait alone must not bring up the win panel. The extra 0.6 s puts the
		// panel's appearance between 1 and 1.6 s after the last enemy falls.
		Run("wait 1");
		Assert.False(Shown("MenuInGame.panelWin"));
		string said = Said("wait 0.6");
		Assert.True(Shown("MenuInGame.panelWin") && Shown("MenuInGame.star3") && Shown("MenuInGame.buttonNextEnableState"));
		// Stars are read back by world and level index, so (0, 0) is Desert 1. A win on the first
		// try is expected to give all three stars.
		Assert.Equal(3, Progress.GetLevelInfo(0, 0).countStars);
		Assert.True(Progress.IsOpenLevel("Desert", "2"));
		Assert.Contains("[analytics] Win = Desert1", said);
		Assert.Contains("[sound] SoundManager.soundWin", said);
		Run("MenuInGame ClickNext");
		Assert.Equal("Desert2", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void WinningTheLastLevelDisablesNext()
	{
		Program.Start();
		// World 4, level 19 is the final level of the fifth world, since MenuTests counts five
		// worlds of 20 levels each.
		Progress.currentWorldIndex = 4;
		Progress.currentLevelIndex = 19;
		Progress.PlayCurrentLevel();
		Run("wait 0");
		KillEnemies();
		Run("wait 1.6");
		Assert.True(Shown("MenuInGame.buttonNextDisableState") && !Shown("MenuInGame.buttonNextEnableState"));
		// The Next button is checked two ways: its disabled art is shown, and its Selectable is
		// switched off.
		Assert.False(Find("MenuInGame.buttonNext").GetComponent<UnityEngine.UI.Selectable>().enabled);
	}

	[Fact]
	public void WinUnlockingAWorldShowsItAndGoesThere()
	{
		Program.Start();
		// Levels 2 to 20 get 2 stars each, which is 38. A first-try win on level 1 adds 3 more, as
		// in the first test, for 41 in all, and the test expects that total to unlock Lava.
		Progress.worlds[0].levels.Skip(1).ToList().ForEach(l => l.countStars = 2);
		Run("MainMenu SelectWorld", "SelectWorld OpenLevel 1");
		KillEnemies();
		Run("wait 1.6");
		// The new-world panel is expected to come up in place of the win panel. Closing it then
		// brings the win panel back.
		Assert.True(Shown("previewImageLava") && !Shown("MenuInGame.panelWin"));
		Run("MenuInGame ClickCloseNewWorld");
		Assert.True(Shown("MenuInGame.panelWin") && !Shown("MenuInGame.panelOpenNewWorld"));
		Run("MenuInGame ClickGoNewWorld");
		Assert.True(Shown("panelOpenLevelsLava"));
	}

	[Fact]
	public void HeroDeathCancelsAPendingWinAndShowsGameOver()
	{
		PlayDesert1();
		KillEnemies();
		// The three explosions land inside the 1.6 s before the win panel would show. The test
		// expects game over to take the place of that pending win.
		string said = Said("contact Explosion(Clone) Hero", "contact Explosion(Clone) Hero", "contact Explosion(Clone) Hero", "wait 1.7");
		Assert.True(Shown("MenuInGame.panelGameOverTypeNone") && !Shown("MenuInGame.panelWin"));
		Assert.Equal(1, Progress.countGameOverThisLevel);
		Assert.Contains("[ads] interstitial shown", said);
		Assert.Contains("[analytics] Game over = Desert1", said);
	}

	[Fact]
	public void GameOverOffersX2ThenSkipWhileAVideoIsReady()
	{
		PlayDesert1();
		// The first loss is expected to show a plain panel, because the X2 offer appears only from
		// the second loss on. ClickReplay keeps the same level, so the losses add up.
		LoseLevel();
		Run("MenuInGame ClickReplay");
		LoseLevel();
		Assert.True(Shown("MenuInGame.panelGameOverTypeX2"));
		Run("MenuInGame ClickReplay");
		LoseLevel();
		Assert.True(Shown("MenuInGame.panelGameOverTypeSkip"));
		// The constructor of GameTest sets videoReady to true. Clearing it here means the skip
		// offer can no longer be shown, and only the plain game-over panel is expected.
		AdNetwork.videoReady = false;
		Run("MenuInGame ClickReplay");
		LoseLevel();
		Assert.True(Shown("MenuInGame.panelGameOverTypeNone") && !Shown("MenuInGame.panelGameOverTypeSkip"));
	}

	[Fact]
	public void RewardedVideosGiveDoubleHealthOrSkipTheLevel()
	{
		PlayDesert1();
		LoseLevel();
		Run("MenuInGame ClickX2");
		Assert.True(Progress.isDoubleHealth && Shown("MenuInGame.panelX2Plashka") && Shown("Hero"));
		// Three explosions end a normal life, as LoseLevel shows. With double health the hero is
		// expected to take them and still have 2 left.
		Run("contact Mine Hero", "contact Explosion(Clone) Hero", "contact Explosion(Clone) Hero", "contact Explosion(Clone) Hero", "wait 0.1");
		Assert.Equal(2, GameManager.hero.countHealth);
		Run("MenuInGame ClickSkipLevel");
		Assert.Equal("Desert2", SceneManager.GetActiveScene().name);
		// Skipping a level is expected to open the next level and move play there. It also clears
		// double health and the loss count.
		Assert.True(Progress.IsOpenLevel("Desert", "2") && !Progress.isDoubleHealth && Progress.countGameOverThisLevel == 0);
	}

	[Fact]
	public void HealthBarShrinksWithEachHit()
	{
		PlayDesert1();
		Run("contact Mine Hero", "contact Explosion(Clone) Hero", "wait 0.1");
		// After one hit the bar is expected to be two thirds of 200 wide, about 133.333, checked
		// to three decimal places.
		Assert.Equal(200 * 2 / 3f, Find("MenuInGame.healthRectTransform").GetComponent<RectTransform>().sizeDelta.x, 3);
	}

	[Fact]
	public void TouchStickMovesTheHeroAndOtherFingersTurnTheTower()
	{
		PlayDesert1();
		Run("touch 0 280 200 moved");
		Assert.Equal(0.08f, Find("Hero").transform.position.x, 3);
		Assert.Equal(80, Find("Joystick.centerJoystick").transform.localPosition.x, 3);
		// A second finger is expected to turn the tower to face it and to put the stick's knob
		// back at its centre.
		Run("touch 1 740 360 began");
		Assert.Equal(90, Find("Hero.tower").transform.rotation.eulerAngles.y, 3);
		Assert.Equal(Vector3.zero, Find("Joystick.centerJoystick").transform.localPosition);
		Run("touch 1 740 500 moved");
		// Moving that second finger afterwards is expected to leave the tower at the same 90
		// degrees.
		Assert.Equal(90, Find("Hero.tower").transform.rotation.eulerAngles.y, 3);
	}

	[Fact]
	public void DragStickMovesTheHeroWithinItsRing()
	{
		Program.Start();
		Run("OthersManager SetTypeControl 2PadsNeedShoot", "MainMenu SelectWorld", "SelectWorld OpenLevel 1");
		Run("pointer down 200 200", "pointer drag 500 200", "wait 0.2");
		// The drag goes 300 units to the right, but the knob is expected to stop 100 units from
		// where the press began. That is the ring the stick is kept inside.
		Assert.Equal(new Vector3(300, 200, 0), Find("MoveJoystick.centerJoystick").transform.position);
		Assert.Equal(1, Find("Hero").transform.position.x, 3);
		Run("pointer up 500 200", "wait 0.2");
		Assert.Equal(new Vector3(200, 200, 0), Find("MoveJoystick.centerJoystick").transform.position);
		// After release the knob goes back to the press point, and the hero is expected to stay at
		// x = 1 with no further movement.
		Assert.Equal(1, Find("Hero").transform.position.x, 3);
	}

	[Fact]
	public void MineTimerSetsItOffAndTheExplosionHitsListenersUntilItsColliderGoesOff()
	{
		PlayDesert1();
		// The timer is set to 1 s. The mine is still there at 0.9 s, and the explosion sound comes
		// by 1.1 s.
		Run("Mine StartTimerBoom 1", "wait 0.9");
		Assert.True(Shown("Mine"));
		Assert.Contains("[sound] Explosion.explosionSound", Said("wait 0.2"));
		Assert.Equal(new Vector3(5, 0, 5), Find("Explosion(Clone)").transform.position);
		Run("contact Explosion(Clone) Enemy1", "wait 0.5");
		// Half a second after going off, the explosion is expected to report no contact, so Enemy2
		// survives while Enemy1 is gone.
		Assert.Contains("no contact", Said("contact Explosion(Clone) Enemy2", "wait 0.1"));
		Assert.True(Shown("Enemy2") && !Shown("Enemy1"));
		Run("wait 3");
		Assert.False(Shown("Explosion(Clone)"));
	}

	[Fact]
	public void MineGoesOffOnlyForTheHeroEnemiesBarrelsAndExplosions()
	{
		PlayDesert1();
		Run("contact Mine MainCamera");
		Assert.True(Shown("Mine"));
		Run("contact Mine Barrel");
		Assert.False(Shown("Mine"));
		Run("MenuInGame ClickReplay");
		// The mine is fetched after the replay, because the replay brings the level back with a
		// new mine.
		Mine mine = Object.FindObjectOfType<Mine>();
		Object.Instantiate(mine.explosionPrefab, Vector3.zero, Quaternion.identity);
		Run("contact Explosion(Clone) Mine", "wait 0.1");
		// Assert.False relies on the Object's bool conversion, which reports a destroyed object as
		// false.
		Assert.False(mine);
	}

	[Fact]
	public void GateOpensAndStays()
	{
		PlayDesert1();
		// Opening the gate a second time is expected to leave the door where the first opening put
		// it.
		Run("Gate Open", "wait 1", "Gate Open", "wait 1");
		Assert.Equal(new Vector3(0.03f, 0, 0), Find("Gate.door").transform.localPosition);
	}

	[Fact]
	public void EnemiesRegisterAndLeaveARagdollOneUnitUp()
	{
		PlayDesert1();
		Assert.Equal(2, GameManager.instance.enemies.Count);
		Run("contact Mine Enemy1", "contact Explosion(Clone) Enemy1", "wait 0.1");
		Assert.Equal(new[] { "Enemy2" }, GameManager.instance.enemies.Select(e => e.name));
		// The ragdoll is expected at this position. It disappears within 5 s.
		Assert.Equal(new Vector3(10, 1, 10), Find("GameManager.prefabStickmanRagdoll(Clone)").transform.position);
		Run("wait 5");
		Assert.False(Shown("GameManager.prefabStickmanRagdoll(Clone)"));
	}

	[Fact]
	public void RestartLoadsTheLevelAgain()
	{
		PlayDesert1();
		Run("contact Mine Barrel", "GameManager Restart");
		// The barrel contact had removed the mine. Its return shows that the level was loaded
		// again.
		Assert.True(Shown("Mine"));
		Assert.Equal("Desert1", SceneManager.GetActiveScene().name);
	}
}
