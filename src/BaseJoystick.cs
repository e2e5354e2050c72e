/*
 * A UI joystick base class that moves a knob image inside a circle around its starting screen
 * position and passes a normalized axis to overridable hooks. On touch-control setups, Start wires
 * the Drag, PointerDown and PointerUp events of the EventTrigger on the same object to the
 * handlers. PointerDown calls TouchBegan. Drag clamps the knob and calls TouchMoved. PointerUp
 * snaps the knob back and calls TouchEnded with its last local position. Subclasses override the
 * hooks, and Start must run first so the center and radius exist.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BaseJoystick : MonoBehaviour {

	public Image centerJoystick;

    protected RectTransform rectTransform;

    Vector2 startCenterPosition;
    Vector3 lastCenterPosition;
	float maxRadius;

	// Use this for initialization
	public void Start () {

        rectTransform = GetComponent<RectTransform>();

        startCenterPosition = centerJoystick.rectTransform.position;

		lastCenterPosition = Vector2.zero;

		// The radius is half the width in screen units. For example, a sizeDelta.x of 200 with a
		// lossyScale.x of 0.5 gives 50.
		maxRadius = (rectTransform.sizeDelta.x * rectTransform.lossyScale.x) / 2.0f;

		// Without touch control no entries are added, so the EventTrigger component is fetched
		// only on this path.
		if (OthersManager.IsTouchControl()) {
			EventTrigger trigger = GetComponent<EventTrigger>();

			EventTrigger.Entry entry1 = new EventTrigger.Entry();
			entry1.eventID = EventTriggerType.Drag;
			entry1.callback.AddListener((data) => { OnDrag((PointerEventData)data); });
			trigger.triggers.Add(entry1);

			EventTrigger.Entry entry2 = new EventTrigger.Entry();
			entry2.eventID = EventTriggerType.PointerDown;
			entry2.callback.AddListener((data) => { OnPointerDown((PointerEventData)data); });
			trigger.triggers.Add(entry2);

			EventTrigger.Entry entry3 = new EventTrigger.Entry();
			entry3.eventID = EventTriggerType.PointerUp;
			entry3.callback.AddListener((data) => { OnPointerUp((PointerEventData)data); });
			trigger.triggers.Add(entry3);

		}
        
    }

	public void OnDrag(PointerEventData data) {
		Vector2 direction = data.position - startCenterPosition;

		float angle = Mathf.Atan2(direction.y, direction.x);

		// Clamping to maxRadius keeps the knob on or inside the circle. For example, a pointer 80
		// away with radius 50 puts the knob 50 out along the same angle.
		float distance = Mathf.Min(Vector2.Distance(startCenterPosition, data.position), maxRadius);

        centerJoystick.rectTransform.position = new Vector2(Mathf.Cos(angle) * distance, Mathf.Sin(angle) * distance) + startCenterPosition;

        // Dividing the offset by the radius keeps each component within -1..1. For example, a knob
        // offset of (30,40) with radius 50 gives (0.6,0.8).
        Vector2 axisMove = new Vector2((centerJoystick.rectTransform.position.x - startCenterPosition.x), (centerJoystick.rectTransform.position.y - startCenterPosition.y)) / maxRadius;
		// The local position is stored here rather than the screen position, and it is what
		// TouchEnded later receives.
		lastCenterPosition = centerJoystick.rectTransform.localPosition;

		TouchMoved (data, axisMove);
	}

	public void OnPointerDown(PointerEventData data) {
		TouchBegan (data);
	}

	public void OnPointerUp(PointerEventData data) {
		// The knob returns to the screen position captured in Start.
		centerJoystick.rectTransform.position = startCenterPosition;

		TouchEnded (data, lastCenterPosition);
	}

	public virtual void TouchBegan(PointerEventData data) {
		
	}

	public virtual void TouchMoved(PointerEventData data, Vector2 axis) {

	}

	public virtual void TouchEnded(PointerEventData data, Vector3 pos) {

	}

}
