/*
 * A polling on-screen joystick for touch input. Each frame it scans Input.touches and claims the
 * finger inside the background circle. That finger's position becomes a clamped knob offset and a
 * normalized axis passed to HeroTank.MoveTo, and the Began phase of any other touch aims the
 * tower. When no touch matches, the finger ID, axis and knob are reset. Positions go from screen
 * to viewport and are then scaled by the canvas size, to be compared with anchoredPosition.
 */
using UnityEngine;
using UnityEngine.UI;

public class Joystick : MonoBehaviour
{
    public Image bkgJoystick;
    public Image centerJoystick;
    public RectTransform parentCanvas;

    HeroTank heroTank;

    Vector2 axisMove = Vector2.zero;
    int joystickTouchID = -1;

    // Use this for initialization
    void Start()
    {
        heroTank = FindObjectOfType<HeroTank>();
    }

    // Update is called once per frame
    void Update()
    {
        bool isJoystickActive = false;

        foreach (Touch tch in Input.touches)
        {

            // The check runs every frame for every touch, not only at Began, so any finger inside
            // the circle takes over the joystick.
            if (IsJoystikTouch(tch.position))
            {
                joystickTouchID = tch.fingerId;
            }

            // A finger that started inside keeps control after sliding out of the circle, because
            // its fingerId is remembered.
            if (tch.fingerId == joystickTouchID)
            {
                isJoystickActive = true;

                CalculateAxisMove(tch.position);

                heroTank.MoveTo(axisMove);

            }
            else
            {

                if (tch.phase == TouchPhase.Began)
                {
                    heroTank.CalculateAngleTower(tch.position, true);
                }

            }

        }

        if (!isJoystickActive)
        {
            joystickTouchID = -1;

            axisMove = Vector2.zero;

            if (heroTank)
            {
                heroTank.MoveTo(axisMove);
            }

            centerJoystick.rectTransform.localPosition = Vector2.zero;
        }
    }

    public bool IsJoystikTouch(Vector2 pos)
    {

        // Viewport coordinates run 0..1 and are scaled by the canvas rect size. For example,
        // viewport (0.1,0.2) on an 800×600 canvas gives (80,120).
        pos = Vector2.Scale(Camera.main.ScreenToViewportPoint(pos), parentCanvas.rect.size);

        float distance = Vector2.Distance(pos, bkgJoystick.rectTransform.anchoredPosition);

        // The test is strictly less than the radius, so a touch exactly on the edge does not
        // count.
        if (distance < bkgJoystick.rectTransform.rect.width * 0.5f)
        {
            return true;
        }

        return false;

    }

    void CalculateAxisMove(Vector2 pos)
    {
        pos = Vector2.Scale(Camera.main.ScreenToViewportPoint(pos), parentCanvas.rect.size);

        float distance = Vector2.Distance(pos, bkgJoystick.rectTransform.anchoredPosition);

        Vector2 vect = pos - bkgJoystick.rectTransform.anchoredPosition;

        float angle = Mathf.Atan2(vect.y, vect.x);

        float maxDistance = bkgJoystick.rectTransform.rect.width * 0.5f;

        distance = Mathf.Min(distance, maxDistance);

        centerJoystick.rectTransform.localPosition = new Vector3(Mathf.Cos(angle) * distance, Mathf.Sin(angle) * distance, 0f);

        // Dividing by the radius keeps each component within -1..1. For example, a knob at (-25,0)
        // on a 100-wide background gives (-0.5,0).
        axisMove = centerJoystick.rectTransform.localPosition / maxDistance;
    }
}
