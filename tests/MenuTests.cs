/*
 * Menu and progress tests, each run on a fresh engine in its own temporary data folder. Settings
 * go to OtherInfo.gd as JSON and are read back with JsonUtility. Level progress goes to Levels.gd,
 * and one test fills that file by hand with BinaryFormatter. The tests go through the main menu,
 * the Settings screen, world and level selection, the level banner's language, the in-game HUD and
 * pausing. Each checks which objects are shown, the saved files, the music state and the printed
 * log lines.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MainMenuOpensOnTheSavedSettings()
	{
		// The file is written before Program.Start, so these settings are in place when the menu
		// first opens.
		File.WriteAllText(SavedFile("OtherInfo.gd"), "{\"isSound\":false,\"isMusic\":false,\"typeControl\":\"PadTap\"}");
		Program.Start();
		Assert.True(Shown("MainMenu.panelMainMenu"));
		// Exactly one of the two stickmen is expected to be shown.
		Assert.NotEqual(Shown("MainMenu.stickman1"), Shown("MainMenu.stickman2"));
		Assert.True(Shown("MainMenu.iconSoundOff") && Shown("MainMenu.iconMusicOff") && !Shown("MainMenu.iconMusicOn"));
		Assert.False(SoundManager.instance.musicSource.isPlaying);
	}

	[Fact]
	public void SoundAndMusicSwitchesAreSavedAndFollowed()
	{
		Program.Start();
		Assert.True(SoundManager.instance.musicSource.isPlaying);
		// Sound is still on when music is switched off, so this click still plays its button
		// sound.
		Assert.Contains("[sound] SoundManager.soundButton", Said("MainMenu ClickMusic"));
		// Once sound is off, not even the click that turned it off is expected to make a sound.
		Assert.DoesNotContain("[sound]", Said("MainMenu ClickSound"));
		OthersInfo saved = JsonUtility.FromJson<OthersInfo>(File.ReadAllText(SavedFile("OtherInfo.gd")));
		Assert.False(saved.isSound || saved.isMusic);
		Assert.True(Shown("MainMenu.iconSoundOff") && Shown("MainMenu.iconMusicOff"));
		Assert.False(SoundManager.instance.musicSource.isPlaying);
		Run("MainMenu ClickMusic");
		Assert.True(SoundManager.instance.musicSource.isPlaying);
		// Music was switched back on a moment ago. Going to world select and back is expected not
		// to start the music again.
		Assert.DoesNotContain("[music]", Said("MainMenu SelectWorld", "SelectWorld ClickBack"));
	}

	[Fact]
	public void SettingsLoadOnTopOfTheCallingScreen()
	{
		Program.Start();
		Run("MainMenu ClickSettings");
		// Settings is expected to load over the current screen and only hide its panel, so the
		// main menu object stays.
		Assert.True(Shown("Settings") && Shown("MainMenu") && !Shown("MainMenu.panelMainMenu"));
		Run("MainMenu ClickCloseSettings");
		Assert.True(Shown("MainMenu.panelMainMenu"));
		Run("MainMenu SelectWorld", "SelectWorld OpenLevel 1", "MenuInGame ClickPause", "MenuInGame ClickSettings");
		Assert.True(Shown("Settings") && Shown("Hero") && !Shown("MenuInGame.panelPause"));
	}

	[Fact]
	public void BrokenSettingsFileGivesDefaultsSavedAtOnce()
	{
		File.WriteAllText(SavedFile("OtherInfo.gd"), "not json");
		Program.Start();
		Assert.True(OthersManager.instance.info.isMusic);
		// A file that cannot be parsed gives the defaults: music on and PadTap control. They are
		// written back to the file straight away, so it is valid JSON after the start.
		Assert.Equal("PadTap", JsonUtility.FromJson<OthersInfo>(File.ReadAllText(SavedFile("OtherInfo.gd"))).typeControl);
	}

	[Fact]
	public void SettingsAreSavedOnEachChange()
	{
		Program.Start();
		Assert.Contains("[analytics] Control = 2PadsAutoShoot", Said("OthersManager SetTypeControl 2PadsAutoShoot"));
		Run("OthersManager UseControlLeftHand true", "OthersManager SetQualityLevel Low");
		OthersInfo saved = JsonUtility.FromJson<OthersInfo>(File.ReadAllText(SavedFile("OtherInfo.gd")));
		Assert.Equal(("2PadsAutoShoot", true, "Low"), (saved.typeControl, saved.useControlLeftHand, saved.quality));
		Run("OthersManager ResetData");
		Assert.False(JsonUtility.FromJson<OthersInfo>(File.ReadAllText(SavedFile("OtherInfo.gd"))).useControlLeftHand);
		// After a reset the control type is expected to count as touch control, which fits PadTap
		// as the default from the broken-file test.
		Assert.True(OthersManager.IsTouchControl());
	}

	[Theory]
	[InlineData("ru-RU", "ПУСТЫНЯ 1")]
	[InlineData("de-DE", "DESERT 1")]
	public void LevelBannerSpeaksTheSystemLanguageOrEnglish(string culture, string banner)
	{
		CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo(culture);
		PlayDesert1();
		Assert.Equal(banner, Find("NumberLevel.nameLevel").GetComponent<Text>().text);
		Run("wait 1");
		// The banner is expected to be gone after one second.
		Assert.False(Shown("NumberLevel"));
	}

	[Fact]
	public void ProgressStartsFreshAndComesBackFromItsFiles()
	{
		Program.Start();
		Assert.Equal(new[] { "Desert", "Lava", "Snow", "Factory", "Grass" }, Progress.worlds.Select(w => w.name));
		Assert.All(Progress.worlds, w => Assert.Equal(20, w.levels.Count));
		// On a first start only Desert 1 is open, out of all 100 levels.
		Assert.Equal(new[] { "1" }, Progress.worlds.SelectMany(w => w.levels).Where(l => l.isOpen).Select(l => l.name));
		Progress.currentWorldIndex = 0;
		Progress.currentLevelIndex = 4;
		Progress.CompleteCurrentLevel(2);
		// Level index 4 is Desert 5. The later and worse result of 1 star is expected not to
		// replace the 2 stars already earned.
		Progress.CompleteCurrentLevel(1);
		Engine.Reset();
		Program.Start();
		// After Engine.Reset the only way back for these values is the saved file, so the test
		// checks that the position and stars came back from it.
		Assert.Equal((0, 4, 2), (Progress.currentWorldIndex, Progress.currentLevelIndex, Progress.GetLevelInfo(0, 4).countStars));
		Assert.True(Progress.IsOpenLevel("Desert", "6"));
		Progress.ResetData();
		Assert.Equal(0, Progress.GetAllCollectedStars());
		Assert.False(Progress.IsOpenLevel("Desert", "6"));
	}

	[Fact]
	public void ProgressFileHoldingAnotherTypeIsRefusedForAFreshStart()
	{
		using (FileStream file = File.Create(SavedFile("Levels.gd"))) {
			// A valid serialized object of another type is expected to be refused, giving the same
			// state as a first start.
			new BinaryFormatter().Serialize(file, new List<int> { 1 });
		}
		Program.Start();
		Assert.True(Progress.IsOpenLevel("Desert", "1") && !Progress.IsOpenLevel("Desert", "2"));
	}

	[Fact]
	public void ProgressOpensWorldsOneAtATimeAndWrapsLevels()
	{
		Program.Start();
		Progress.worlds[0].levels.ForEach(l => l.countStars = 3);
		// World 0 at 3 stars on all 20 levels gives 60 stars. Adding 25 more makes 85.
		Progress.worlds[1].levels[0].countStars = 25;
		Assert.Equal(1, Progress.TryOpenWorld());
		Assert.Equal(2, Progress.TryOpenWorld());
		// Each call is expected to open at most one world. The third call gives -1, so with 85
		// stars nothing is left to open.
		Assert.Equal(-1, Progress.TryOpenWorld());
		Progress.currentLevelIndex = 19;
		Progress.GoNextLevel();
		// Going past level index 19 is expected to wrap to the first level of the next world.
		Assert.Equal((1, 0), (Progress.currentWorldIndex, Progress.currentLevelIndex));
		Progress.currentWorldIndex = 4;
		Progress.currentLevelIndex = 19;
		Assert.False(Progress.IsNextLevelExist());
	}

	[Fact]
	public void WorldSelectShowsOpenAndLockedWorlds()
	{
		Program.Start();
		Progress.GetLevelInfo(0, 0).countStars = 3;
		Run("MainMenu SelectWorld");
		Assert.Equal("3", Find("collectedStarsDesert").GetComponent<Text>().text);
		Assert.True(Shown("panelOpenLevelsDesert"));
		Run("SelectWorld ClickNextWorld", "wait 0.6");
		// Half a second after the move, the world camera is expected to be at Lava's position.
		Assert.Equal(new Vector3(27, 48, 93), Find("SelectWorld.camera").transform.position);
		Assert.True(Shown("panelLockedLevelsLava") && !Shown("panelOpenLevelsDesert"));
		Run("SelectWorld OpenLevel 1", "SelectWorld ClickPrevWorld", "wait 0.6", "SelectWorld OpenLevel 2");
		// The world screen is expected to stay up after both OpenLevel clicks, with no level
		// loaded. The first of them was made while Lava was locked.
		Assert.True(Shown("panelOpenLevelsDesert"));
		Run("SelectWorld ClickBack");
		Assert.True(Shown("MainMenu"));
	}

	[Fact]
	public void LevelCellsShowNumberOrLockAndStars()
	{
		Program.Start();
		Progress.GetLevelInfo(0, 0).countStars = 2;
		Run("MainMenu SelectWorld");
		Assert.Equal("1", Find("Desert1.numberText").GetComponent<Text>().text);
		// With 2 stars, the second star shows as active and the third as passive.
		Assert.True(Shown("Desert1.star2active") && Shown("Desert1.star3passive") && !Shown("Desert1.star3active"));
		Assert.True(Shown("Desert2.lockImage") && !Shown("Desert2.numberText"));
	}

	[Fact]
	public void PlayingALevelLoadsItWithTheHud()
	{
		PlayDesert1();
		Assert.Equal("Desert1", SceneManager.GetActiveScene().name);
		Assert.True(Shown("Hero") && Shown("MenuInGame") && !Shown("SelectWorld"));
	}

	[Fact]
	public void HudOpensOnTheSavedControlsWithTheTutorial()
	{
		Program.Start();
		Run("OthersManager SetTypeControl 2PadsNeedShoot", "OthersManager UseControlLeftHand true", "MainMenu SelectWorld", "SelectWorld OpenLevel 1");
		Assert.True(Shown("MenuInGame.panelPlay") && !Shown("MenuInGame.panelPause") && !Shown("MenuInGame.panelX2Plashka"));
		Assert.True(Shown("MenuInGame.iconBulletOne") && !Shown("MenuInGame.iconBulletTriple"));
		Assert.True(Shown("MenuInGame.panelControl2PadsLeft") && !Shown("MenuInGame.panelControlPadTap") && Shown("Hero.transformAim1"));
		// Entering a level is expected to switch the music source to the game track.
		Assert.Equal(SoundManager.instance.musicGame, SoundManager.instance.musicSource.clip);
		Run("wait 2.9");
		Assert.True(Shown("MenuInGame.panelTutorial"));
		Run("wait 0.2");
		// The tutorial panel is expected to appear somewhere between 2.9 and 3.1 s into the level.
		Assert.False(Shown("MenuInGame.panelTutorial"));
	}

	[Fact]
	public void PauseResumeReplayMenuAndAutoPause()
	{
		PlayDesert1();
		Run("MenuInGame ClickPause");
		Assert.True(Shown("MenuInGame.panelPause") && Time.timeScale == 0);
		Run("MenuInGame ClickPlay");
		Assert.True(Shown("MenuInGame.panelPlay") && Time.timeScale == 1);
		Run("MenuInGame OnApplicationPause true");
		// When the app is paused, the game is expected to open Settings, hide the play panel and
		// stop time.
		Assert.True(Shown("Settings") && !Shown("MenuInGame.panelPlay") && Time.timeScale == 0);
		Run("MenuInGame ClickReplay");
		// Replay is expected to close Settings and set time running again.
		Assert.True(Shown("Hero") && !Shown("Settings") && Time.timeScale == 1);
		Run("MenuInGame ClickMenu");
		Assert.True(Shown("SelectWorld"));
	}
}
