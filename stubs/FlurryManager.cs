// Stand-in for the analytics service's manager: it sends nothing and prints each event.
using UnityEngine;

public class FlurryManager : MonoBehaviour {

	public static FlurryManager instance = null;

	void Awake()
	{
		if (instance != null && instance != this) {
			Destroy (gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad (gameObject);
		}
	}

	public void Event(string name)
	{
		Debug.Log ("[analytics] " + name);
	}
}
