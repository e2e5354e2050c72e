// Stand-in for the Unity engine's camera, physics and audio components, with only the members that the
// game's scripts and the start call. The camera looks straight down on the ground plane; contacts are
// delivered by the start; an AudioSource says what it plays.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main => Engine.objects.Find(o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera>();

		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float pixelsPerUnit = Screen.height / (2 * orthographicSize);
			Vector3 offset = position - transform.position;
			return new Vector3(Screen.width / 2 + offset.x * pixelsPerUnit, Screen.height / 2 + offset.z * pixelsPerUnit, transform.position.y - position.y);
		}
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Debug.Log("[music] " + clip.name);
		}

		public void Stop()
		{
			if (isPlaying) {
				Debug.Log("[music] stop " + clip.name);
			}
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip) => Debug.Log("[sound] " + clip.name);
	}
}
