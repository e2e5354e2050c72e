using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine, in its own persistent data folder, and plays through the start's commands.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Engine.Reset();
		AdNetwork.videoReady = true;
		CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("en-US");
	}

	protected static LevelProgressManager Progress => LevelProgressManager.instance;

	protected static string SavedFile(string name) => Path.Combine(Application.persistentDataPath, name);

	protected static void Run(params string[] commands) => Array.ForEach(commands, Program.Run);

	/// <summary>What the commands print.</summary>
	protected static string Said(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter said = new StringWriter();
		Console.SetOut(said);
		try {
			Run(commands);
		} finally {
			Console.SetOut(console);
		}
		return said.ToString();
	}

	protected static GameObject Find(string name) => GameObject.Find(name);

	protected static bool Shown(string name) => GameObject.Find(name) != null;

	protected static void PlayDesert1()
	{
		Program.Start();
		Run("MainMenu SelectWorld", "SelectWorld OpenLevel 1");
	}

	protected static void KillEnemies() => Run("contact Mine Enemy1", "contact Explosion(Clone) Enemy1", "contact Explosion(Clone) Enemy2");

	/// <summary>Three explosions on the hero, and the game-over panel's time.</summary>
	protected static void LoseLevel() => Run("contact Mine Hero", "contact Explosion(Clone) Hero", "contact Explosion(Clone) Hero", "contact Explosion(Clone) Hero", "wait 1.7");
}
