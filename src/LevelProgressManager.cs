/*
 * A progress store kept across scenes as a singleton. It holds per-world level records (stars and
 * open flags), the current world and level indices, and the star totals needed to open each world.
 * The world list is written with BinaryFormatter under persistentDataPath and read back through a
 * binder that admits only primitives, strings and the save types. The indices are kept in
 * PlayerPrefs. Name lookups create missing worlds with twenty levels, and completing a level keeps
 * the best stars, saves and opens the next one.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// One level's saved record, whose name is its one-based number as text.
/// </summary>
[System.Serializable]
public class LevelInfo
{
	public string name;
	public int countStars = 0;
	public bool isOpen = false;

	public LevelInfo(string name)
	{
		this.name = name;
        countStars = 0;
        isOpen = false;
	}
}

/// <summary>
/// One world's saved record, whose levels list is filled with twenty entries by GetWorldInfo.
/// </summary>
[System.Serializable]
public class WorldInfo
{
	public string name;
	public List<LevelInfo> levels;
    public bool isOpen = false;

    public WorldInfo(string name)
    {
        this.name = name;
        levels = new List<LevelInfo>();
        isOpen = false;
    }

}

/// <summary>
/// Resolves each type named in the save stream before it is built and throws SerializationException
/// unless IsAllowed accepts it, which Load catches.
/// </summary>
class SaveDataBinder : SerializationBinder
{
	public override System.Type BindToType(string assemblyName, string typeName)
	{
		System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
		if (type != null && IsAllowed(type))
		{
			return type;
		}
		throw new SerializationException("Unexpected type in save file: " + typeName);
	}

	static bool IsAllowed(System.Type type)
	{
		if (type.IsArray)
		{
			// An array is accepted when its element type is, checked recursively for nested
			// arrays.
			return IsAllowed(type.GetElementType());
		}

		// Generic lists are matched by exact constructed type, so any other List<T> is rejected.
		return type.IsPrimitive
			|| type == typeof(string)
			|| type == typeof(WorldInfo)
			|| type == typeof(LevelInfo)
			|| type == typeof(List<WorldInfo>)
			|| type == typeof(List<LevelInfo>);
	}
}

public class LevelProgressManager : MonoBehaviour {

	public static LevelProgressManager instance = null;

	/// <summary>
	/// When true, IsOpenWorld and IsOpenLevel report everything open without reading or changing
	/// data.
	/// </summary>
	bool OPEN_ALL_LEVELS = false;

	public List<WorldInfo> worlds = new List<WorldInfo>();

    [HideInInspector]
    public bool isDoubleHealth = false;

    [HideInInspector]
    public int countGameOverThisLevel = 0;

	/// <summary>
	/// Both indices are zero-based and index worldsNames, worlds and each world's levels.
	/// </summary>
	public int currentWorldIndex {get;set;}
	public int currentLevelIndex {get;set;}

	public List<string> worldsNames {get;set;}
	public List<int> starsForOpenWorld {get;set;}

	void Awake()
	{
		// A second copy, for example from reloading the first scene, destroys itself so the
		// original keeps its data.
		if(instance != null && instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = 	this;
			DontDestroyOnLoad(gameObject);
		}
	}

	void Start()
	{
		
		worldsNames = new List<string>();
		worldsNames.Add ("Desert");
		worldsNames.Add ("Lava");
		worldsNames.Add ("Snow");
        worldsNames.Add("Factory");
		worldsNames.Add ("Grass");

		starsForOpenWorld = new List<int>();
		// The thresholds line up with worldsNames by index. For example, 85 stars reaches Snow's
		// 80 but not Factory's 140.
		starsForOpenWorld.Add (0);
		starsForOpenWorld.Add (40);
		starsForOpenWorld.Add (80);
		starsForOpenWorld.Add (140);
        starsForOpenWorld.Add(200);

		// The two keys differ in case and must match those written by Save.
		currentWorldIndex = PlayerPrefs.GetInt ("currentWorldIndex", 0);
		currentLevelIndex = PlayerPrefs.GetInt ("CurrentLevelIndex", 0);
		
		Load ();

	}

	public void PlayCurrentLevel()
	{
		
		// The scene name is the world name plus the one-based level number. For example, world
		// index 1 with level index 4 gives "Lava5".
		LoadingScreenManager.LoadScenes (GetWorldName (currentWorldIndex) + GetLevelName(currentLevelIndex), "MenuInGame", Color.black);

	}
    
	public void GoNextLevel()
	{
		currentLevelIndex ++;
		// Each world has twenty levels. After index 19 play moves to level 0 of the next world, or
		// of the same world when already in the last one, since GoNextWorld clamps the index.
		if (currentLevelIndex >= 20) {
			GoNextWorld ();
			currentLevelIndex = 0;
		}
		Save ();
	}

	public void GoNextWorld()
	{
		// The index is clamped to the last world.
		currentWorldIndex = Mathf.Min (currentWorldIndex + 1, worlds.Count - 1);
	}

	public bool IsNextLevelExist()
	{
		// This returns false only at level index 19 or above in the last world.
		if (currentLevelIndex >= 19 && currentWorldIndex >= worlds.Count - 1) 
		{
			return false;
		}

		return true;
	}

	public void Save( ) 
	{	

		BinaryFormatter bf = new BinaryFormatter();
		// File.Create replaces any previous save.
		FileStream file = File.Create (GetSavedFilename ());

		bf.Serialize(file, worlds);
		file.Close();

		PlayerPrefs.SetInt ("currentWorldIndex", currentWorldIndex);
		PlayerPrefs.SetInt ("CurrentLevelIndex", currentLevelIndex);


	}

	void Load()
    {
		if (File.Exists (GetSavedFilename())) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new SaveDataBinder();
			FileStream file = File.Open (GetSavedFilename (), FileMode.Open);
			// A corrupt file, or one holding a type the binder rejects, is closed and left for the
			// fresh start below.
			try {
				// On a rejected or corrupt file, worlds keeps its prior contents, which at startup
				// is the empty list.
				worlds = (List<WorldInfo>)bf.Deserialize(file);
			} catch (SerializationException) {
			}
			file.Close();
		}

		// On a fresh start, each world is created with twenty levels through GetLevelInfo, but
		// nothing is saved here.
		if (worlds.Count <= 0) {

			foreach (string worldName in worldsNames) {
				for (int i = 0; i < 20; i++) {
					GetLevelInfo (worldName, GetLevelName(i));
                }
			}
		}
	}

	string GetSavedFilename() 
	{

		return Application.persistentDataPath+"/Levels.gd";

	}

	public bool IsOpenWorld(string name)
	{
		if (OPEN_ALL_LEVELS) {
			return true;
		}

		WorldInfo worldInfo = GetWorldInfo (name);
		// Desert is forced open and saved on every query.
		if (worldInfo.name.CompareTo ("Desert") == 0) {
			worldInfo.isOpen = true;
			Save ();
		}
		return worldInfo.isOpen;
		
	}

	public bool IsOpenLevel(string worldName, string levelName)
	{
		if (OPEN_ALL_LEVELS) {
			return true;
		}

		LevelInfo levelInfo = GetLevelInfo(worldName, levelName);

		return levelInfo.isOpen;
	}

	public WorldInfo GetWorldInfo(string name)
	{
		foreach (WorldInfo worldInfo in worlds) {
			if (worldInfo.name.CompareTo (name) == 0) {
				return worldInfo;
			}
		}

		WorldInfo newWorldInfo = new WorldInfo (name);
		// Levels are named "1" to "20", and only Desert and its first level start open.
		for (int i = 1; i <= 20; i++) {
			LevelInfo levelInfo = new LevelInfo ("" + i);
			if (newWorldInfo.name.CompareTo ("Desert") == 0 && i == 1) {
				newWorldInfo.isOpen = true;
				levelInfo.isOpen = true;
			}
			newWorldInfo.levels.Add (levelInfo);
		}

		worlds.Add (newWorldInfo);

		return newWorldInfo;
	}

	public LevelInfo GetLevelInfo(int worldIndex, int levelIndex)
	{
		return GetLevelInfo (GetWorldName (worldIndex), GetLevelName(levelIndex));
	}

	public LevelInfo GetLevelInfo(string worldName, string levelName)
	{
		WorldInfo worldInfo = GetWorldInfo (worldName);

		foreach( LevelInfo levelInfo in worldInfo.levels)
		{
			if (levelInfo.name.CompareTo (levelName) == 0) {
				return levelInfo;
			}
		}

		// This returns null for a name the world lacks, such as "21".
		return null;
	}

	public void ResetData()
	{
		// The emptied list is written first. Load then finds it empty and rebuilds the defaults in
		// memory only, until the next Save.
		worlds.Clear ();
		Save ();
		Load ();
	}

	public void CompleteCurrentLevel(int countStars)
	{
		// The best result is kept, so an earlier 3 stays over a new 2. The positional index
		// assumes worlds is in the same order as worldsNames.
		worlds [currentWorldIndex].levels [currentLevelIndex].countStars = 
			Mathf.Max (worlds [currentWorldIndex].levels [currentLevelIndex].countStars, countStars);
		
		Save ();
		OpenNextLevel ();
	}

	public void PlayCurrentlevel()
	{
		LoadingScreenManager.LoadScenes (GetWorldName (currentWorldIndex) + GetLevelName(currentLevelIndex), "MenuInGame", Color.black);

    }

	public void OpenNextLevel()
	{
        int nextLevel = currentLevelIndex;
        nextLevel++;
        // From index 19 nothing opens here, and the next world is opened by TryOpenWorld instead.
        if (nextLevel < 20) {
            worlds[currentWorldIndex].levels[nextLevel].isOpen = true;
            Save();

        }
    }

	public string GetWorldName(int index)
	{
		return worldsNames [index];
	}

	public string GetLevelName(int index)
	{
		return "" + (index + 1);
	}

    public int TryOpenWorld()
    {
       
        int allCollectedStars = GetAllCollectedStars();

        // At most one world opens per call: the first eligible one in order, whose index is
        // returned. The call returns -1 when none is eligible.
        for (int i = 0; i < starsForOpenWorld.Count; i ++)
        {
            if (allCollectedStars >= starsForOpenWorld[i] && !worlds[i].isOpen)
            {
                worlds[i].isOpen = true;
                worlds[i].levels[0].isOpen = true;

                Save();

                return i;
            }
        }

        return -1;
    }

	public int GetAllCollectedStars()
    {
		int allCollectedStars = 0;

        foreach (WorldInfo wi in worlds)
        {
			foreach(LevelInfo li in wi.levels)
            {
                allCollectedStars += li.countStars;
            }
        }

        return allCollectedStars;
	}

	public bool isTutorialLevel()
    {
		return (currentWorldIndex == 0 && currentLevelIndex == 0);
    }

	public void IncCountGameOverThisLevel()
    {
        ++countGameOverThisLevel;
    }

    public void ResetCountGameOverThisLevel()
    {
        countGameOverThisLevel = 0;
        isDoubleHealth = false;
    }

}
