/*
 * A mine that explodes when a hero, enemy or barrel touches it, when another explosion hits it, or
 * after the delay given to StartTimerBoom.
 */
using UnityEngine;

public class Mine : MonoBehaviour, ExplosionListener {

	public GameObject explosionPrefab;

	// Use this for initialization
	void Start () {
		
	}

	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "Hero" || col.gameObject.tag == "Enemy" ||
			col.gameObject.tag == "Barrel") {
			Boom ();
		}
	}

	public void ExplosionDamage(int damage)
	{
		Boom ();
	}

	private void Boom()
	{
		if (!this) { //если мы уже взорвались
			return;
		}
		if (explosionPrefab) {
			GameObject.Instantiate (explosionPrefab, transform.position, Quaternion.identity);
		}
		GameObject.Destroy (gameObject);
	}

	public void StartTimerBoom(float delay)
	{
		// Invoke finds the method by its name as a string, so renaming Boom would silently stop
		// the timer.
		Invoke ("Boom", delay);
	}
}
