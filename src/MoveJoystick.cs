/*
 * A BaseJoystick subclass that drives HeroTank movement: the hooks store the latest axis, and
 * Update sends it to MoveTo every frame, with zero after release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MoveJoystick : BaseJoystick {

	HeroTank heroTank;

	Vector2 axisMove = Vector2.zero;

	// Use this for initialization
	void Start () {

		heroTank = FindObjectOfType<HeroTank>();

		// The base setup of center, radius and event entries happens only through this explicit
		// call.
		base.Start ();

	}

	void Update() {

		if (heroTank) {
			heroTank.MoveTo (axisMove);
		}

	}

	public override void TouchBegan(PointerEventData data) {

		// A press is handled as a drag, so the knob jumps to the touch point immediately.
		OnDrag (data);
		
	}

	public override void TouchMoved(PointerEventData data, Vector2 axis) {
		axisMove = axis;
   	}

	public override void TouchEnded(PointerEventData data, Vector3 pos) {
		axisMove = Vector2.zero;
	}
	
}
