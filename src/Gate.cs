/*
 * Once Open is called, the door slides each frame toward a fixed local position at speed units per
 * second. Later Open calls change nothing.
 */
using UnityEngine;

public class Gate : MonoBehaviour
{

    bool isOpen;
    public Transform door;

    public float speed = 10;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isOpen)
        {
            // MoveTowards stops exactly at the target without overshooting, so the door stays put
            // once it arrives.
            door.transform.localPosition = Vector3.MoveTowards(door.transform.localPosition, new Vector3(0.03f, 0, 0), speed * Time.deltaTime);
        }
    }

    public void Open()
    {
        if (isOpen)
        {
            return;
        }

        isOpen = true;
    }

}
