// The start: it plays the engine's part. It builds each scene in code when the scene loads (Scenes.cs),
// loads MainMenu, then runs a player's commands from standard input, one a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	const float FRAME = 0.02f;

	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				Run(line);
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	public static void Start()
	{
		Engine.buildScene = Scenes.Build;
		SceneManager.LoadScene("MainMenu");
		Engine.Frame(0);
	}

	/// <summary>One command; a click or a contact is followed by a frame of no time, as the engine's next frame.</summary>
	public static void Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w.FirstOrDefault()) {
		case null:
			return;
		case "wait":
			int frames = Math.Max(1, (int)Math.Round(Number(w[1]) / FRAME));
			for (int i = 0; i < frames; i++) {
				Engine.Frame(Number(w[1]) / frames);
			}
			return;
		case "touch":
			Input.touches = new[] { new Touch { fingerId = int.Parse(w[1]), position = new Vector2(Number(w[2]), Number(w[3])), phase = Enum.Parse<TouchPhase>(w[4], true) } };
			Engine.Frame(FRAME);
			Input.touches = new Touch[0];
			return;
		case "pointer":
			EventTriggerType type = w[1] == "down" ? EventTriggerType.PointerDown : w[1] == "up" ? EventTriggerType.PointerUp : EventTriggerType.Drag;
			PointerEventData data = new PointerEventData { position = new Vector2(Number(w[2]), Number(w[3])) };
			UnityEngine.Object.FindObjectOfType<EventTrigger>().triggers.Where(e => e.eventID == type).ToList().ForEach(e => e.callback.Invoke(data));
			break;
		case "contact":
			Contact(Find(w[1]), Find(w[2]));
			break;
		case "show":
			Show(w.Length > 1 ? w[1] : "");
			return;
		default:
			Find(w[0]).SendMessage(w[1], w.Length > 2 ? w[2] : null);
			break;
		}
		Engine.Frame(0);
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

	/// <summary>Each side is told of the other: OnTriggerEnter where either collider is a trigger, else OnCollisionEnter.</summary>
	static void Contact(GameObject a, GameObject b)
	{
		Collider colliderA = a.GetComponent<Collider>(), colliderB = b.GetComponent<Collider>();
		if (!colliderA || !colliderA.enabled || !colliderB || !colliderB.enabled) {
			Console.WriteLine("no contact");
			return;
		}
		bool trigger = colliderA.isTrigger || colliderB.isTrigger;
		foreach ((GameObject self, Collider other) in new[] { (a, colliderB), (b, colliderA) }) {
			object message = trigger ? other : new Collision { gameObject = other.gameObject };
			self.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", message, SendMessageOptions.DontRequireReceiver);
		}
	}

	static void Show(string word)
	{
		foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy && o.name.Contains(word))) {
			float angle = o.transform.rotation.eulerAngles.y, width = o.GetComponent<RectTransform>().sizeDelta.x;
			Text text = o.GetComponent<Text>();
			Console.WriteLine(o.name + " " + o.transform.position + (angle != 0 ? " angle " + angle.ToString("F0", CultureInfo.InvariantCulture) : "")
				+ (width != 0 ? " width " + width.ToString("F0", CultureInfo.InvariantCulture) : "") + (text ? " \"" + text.text + "\"" : ""));
		}
	}
}
