// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems), with only the
// members that the game's scripts and the start call. The start passes pointer events to an EventTrigger.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
	}

	public class Selectable : Behaviour
	{
	}
}

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerDown, PointerUp, Drag }

	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
	}

	public class EventTrigger : MonoBehaviour
	{
		public List<Entry> triggers = new List<Entry>();

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public class TriggerEvent
		{
			List<Action<BaseEventData>> listeners = new List<Action<BaseEventData>>();

			public void AddListener(Action<BaseEventData> call) => listeners.Add(call);

			public void Invoke(BaseEventData data) => listeners.ForEach(l => l(data));
		}
	}
}
