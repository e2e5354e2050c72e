using UnityEngine;

/// <summary>
/// The stickman thrown out of a destroyed tank. It clears itself away after a few seconds.
/// </summary>
public class StickmanRagdoll : MonoBehaviour {

	public float lifeTime = 5;

	void Start () {
		Destroy (gameObject, lifeTime);
	}
}
