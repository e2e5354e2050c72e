// The scenes of the game, built in code when they load (there are no scene files). What a scene would
// hold as art is a blank placeholder object; the sizes that the sticks and the health bar need are set.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Engine.LoadScenes calls this through Engine.buildScene for each scene of a load, and any
	/// name not listed here gets the same level layout. Scripts added here wake only after every
	/// scene of that load is built, so LevelProgressManager.instance, which SelectWorld and Hud
	/// read while building, must already be set.
	/// </summary>
	public static void Build(string name)
	{
		switch (name) {
		case "MainMenu":
			// Scripts wake in the order they are added, so each manager's Awake runs before
			// MainMenu's.
			Add<OthersManager>("OthersManager");
			Add<LevelProgressManager>("LevelProgressManager");
			Fill(Add<SoundManager>("SoundManager"));
			Add<AdsManager>("AdsManager");
			Add<FlurryManager>("FlurryManager");
			Fill(Add<MainMenu>("MainMenu"));
			break;
		case "Settings":
			// Settings holds one bare object with no script.
			new GameObject("Settings");
			break;
		case "SelectWorld":
			SelectWorld();
			break;
		case "MenuInGame":
			Hud();
			break;
		default:
			Level();
			break;
		}
	}

	static void SelectWorld()
	{
		// Fill leaves array fields null because an array is neither a GameObject nor a Component,
		// so every per-world array is sized and filled here.
		SelectWorld select = Fill(Add<SelectWorld>("SelectWorld"));
		List<string> worlds = LevelProgressManager.instance.worldsNames;
		select.panelsWorlds = new GameObject[worlds.Count];
		select.collectedCoinsTexts = new Text[worlds.Count];
		select.panelsOpenLevels = new GameObject[worlds.Count];
		select.panelsLockedLevels = new GameObject[worlds.Count];
		for (int w = 0; w < worlds.Count; w++) {
			select.panelsWorlds[w] = Add<Transform>("panelWorld" + worlds[w], select.transform).gameObject;
			select.collectedCoinsTexts[w] = Add<Text>("collectedStars" + worlds[w], select.panelsWorlds[w].transform);
			select.panelsOpenLevels[w] = Add<Transform>("panelOpenLevels" + worlds[w], select.transform).gameObject;
			select.panelsLockedLevels[w] = Add<Transform>("panelLockedLevels" + worlds[w], select.transform).gameObject;
			// Each world gets twenty cells under its open-levels panel, named world name plus
			// number, so world index 0, level 3, is worlds[0] + "3". The locked-levels panel stays
			// empty.
			for (int n = 1; n <= 20; n++) {
				LevelCell cell = Fill(Add<LevelCell>(worlds[w] + n, select.panelsOpenLevels[w].transform));
				cell.numberLevel = n;
				cell.nameWorld = worlds[w];
				// Fill has already given numberText a placeholder child named after the cell, such
				// as worlds[0] + "3.numberText", and it needs a Text to show the number.
				cell.numberText.AddComponent<Text>();
			}
		}
	}

	static void Hud()
	{
		// Fill gives a Transform-typed field the object's own RectTransform, so sizeDelta can be
		// set. Its width starts at zero, and the 200 here is the full bar.
		MenuInGame menu = Fill(Add<MenuInGame>("MenuInGame"));
		menu.healthRectTransform.sizeDelta = new Vector2(200, 20);
		menu.previewImages = new GameObject[LevelProgressManager.instance.worldsNames.Count];
		for (int i = 0; i < menu.previewImages.Length; i++) {
			menu.previewImages[i] = Add<Transform>("previewImage" + LevelProgressManager.instance.worldsNames[i], menu.panelOpenNewWorld.transform).gameObject;
			menu.previewImages[i].SetActive(false);
		}
		// Fill puts every placeholder directly under the script's object. These parts are moved
		// under their panels so that switching a panel off hides them through activeInHierarchy.
		foreach (GameObject part in new[] { menu.panelGameOverTypeNone, menu.panelGameOverTypeX2, menu.panelGameOverTypeSkip }) {
			part.transform.parent = menu.panelGameOver.transform;
		}
		foreach (GameObject part in new[] { menu.star1, menu.star2, menu.star3, menu.buttonNextEnableState, menu.buttonNextDisableState }) {
			part.transform.parent = menu.panelWin.transform;
		}
		foreach (GameObject panel in new[] { menu.panelControlPadTap, menu.panelControlPadTapLeft }) {
			// Both tap pads name their stick "Joystick", so a lookup by name finds the first
			// active one. Fill names a panel after the script and field, such as
			// "MenuInGame.panelControlPadTapLeft", and "Left" in that name puts the stick at x
			// 1080 instead of 200.
			Joystick stick = Fill(Add<Joystick>("Joystick", panel.transform));
			stick.parentCanvas.sizeDelta = new Vector2(Screen.width, Screen.height);
			stick.bkgJoystick.rectTransform.anchoredPosition = new Vector2(panel.name.Contains("Left") ? 1080 : 200, 200);
			stick.bkgJoystick.rectTransform.sizeDelta = new Vector2(200, 200);
			stick.centerJoystick.transform.parent = stick.bkgJoystick.transform;
		}
		foreach (GameObject panel in new[] { menu.panelControl2Pads, menu.panelControl2PadsLeft, menu.panelControl2PadsAutoShoot, menu.panelControl2PadsLeftAutoShoot }) {
			MoveJoystick stick = Fill(Add<MoveJoystick>("MoveJoystick", panel.transform));
			// The EventTrigger is what the start's pointer command finds, and it uses the first
			// active one.
			stick.gameObject.AddComponent<EventTrigger>();
			stick.transform.position = new Vector3(panel.name.Contains("Left") ? 1080 : 200, 200, 0);
			stick.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
		}
	}

	static void Level()
	{
		// GameManager is added first so that it wakes before the tanks. Each BaseTank registers
		// with it in Start, which runs in a later frame after every Awake. HeroTank's Start skips
		// that registration.
		Fill(Add<GameManager>("GameManager"));
		// The camera is tagged so that Camera.main finds it, and it sits 20 units above the
		// origin.
		Solid<Camera>("MainCamera", "MainCamera", 0, 0).transform.position = new Vector3(0, 20, 0);
		HeroTank hero = Fill(Solid<HeroTank>("Hero", "Hero", 0, 0));
		hero.transformAim1.gameObject.SetActive(false);
		hero.transformAim2.gameObject.SetActive(false);
		// One health point means a single explosion destroys each enemy.
		Solid<BaseTank>("Enemy1", "Enemy", 10, 10).countHealth = 1;
		Solid<BaseTank>("Enemy2", "Enemy", -10, 10).countHealth = 1;
		Mine mine = Solid<Mine>("Mine", "Untagged", 5, 5);
		mine.explosionPrefab = new GameObject("Explosion");
		// The prefab leaves Engine.objects before its components are added, and only objects still
		// listed wake after the load, so the prefab's scripts never wake.
		Engine.MakePrefab(mine.explosionPrefab);
		Fill(mine.explosionPrefab.AddComponent<Explosion>());
		mine.explosionPrefab.AddComponent<AudioSource>();
		// A trigger collider makes a contact with the explosion send OnTriggerEnter.
		mine.explosionPrefab.AddComponent<Collider>().isTrigger = true;
		Solid<Transform>("Barrel", "Barrel", -5, 5);
		Fill(Add<Gate>("Gate")).transform.position = new Vector3(0, 0, 20);
		Fill(Add<NumberLevel>("NumberLevel"));
	}

	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		// Every GameObject already holds a RectTransform, so Add<Transform> returns that one
		// instead of adding a second.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>An object with a collider, tagged, on the ground plane.</summary>
	static T Solid<T>(string name, string tag, float x, float z) where T : Component
	{
		T part = Add<T>(name);
		part.gameObject.tag = tag;
		part.gameObject.AddComponent<Collider>();
		part.transform.position = new Vector3(x, 0, z);
		return part;
	}

	/// <summary>
	/// Gives each empty public field that the scene would set a placeholder named after the script's object
	/// and the field: an object under the script's, a prefab kept out of the scene where the field's name
	/// says so, or a blank clip.
	/// </summary>
	static T Fill<T>(T script) where T : Component
	{
		// This runs while the scene is built, before the script's Awake, so only field
		// initializers can have set a value. Value-type fields are never null and are skipped. A
		// string or array field is left null.
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			string name = script.name + "." + f.Name;
			if (f.GetValue(script) != null) {
				continue;
			} else if (f.FieldType == typeof(AudioClip)) {
				f.SetValue(script, new AudioClip { name = name });
			} else if (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)) {
				GameObject go = Add<Transform>(name, script.transform).gameObject;
				// Any field whose name contains "prefab" in any case is kept out of the scene, so
				// it can be instantiated but runs nothing.
				if (f.Name.Contains("prefab", StringComparison.OrdinalIgnoreCase)) {
					Engine.MakePrefab(go);
				}
				// Other component types are added to the placeholder and wake with the rest of the
				// load.
				object part = f.FieldType == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(f.FieldType) ? go.transform : go.AddComponent(f.FieldType);
				f.SetValue(script, part);
			}
		}
		return script;
	}
}
