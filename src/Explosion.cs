/*
 * A spawned explosion that plays its sound when sound is enabled and damages each
 * ExplosionListener whose solid collider enters its trigger, after a short delay. Start launches
 * the damage coroutine with no target, which only schedules self-destruction after duration.
 */
using UnityEngine;
using System.Collections;

public class Explosion : MonoBehaviour {

    AudioSource audioSource;
    public AudioClip explosionSound;

    Collider collider;

    public int damage = 10;

	public float duration = 3;
	public float delay = 0.05f;

	// Use this for initialization
	void Start () {

		// With a null listener only the delayed Destroy runs, so the object is removed even if
		// nothing is hit.
		StartCoroutine (ExplosionDamage (null));

        audioSource = GetComponent<AudioSource>();
        collider = GetComponent<Collider>();

		if (OthersManager.instance && OthersManager.instance.info.isSound) {
			Debug.Log("explosion");
			audioSource.PlayOneShot(explosionSound);
		}

    }

    void DisabledCollider()
    {
        collider.enabled = false;
    }

    void OnTriggerEnter(Collider col)
    {
        // Trigger colliders are skipped, so only solid colliders receive damage.
        if(col.isTrigger)
        {
            return;
        }

		ExplosionListener explosionListener = col.gameObject.GetComponent<ExplosionListener>();
		if(explosionListener != null)
		{
            // Each hit schedules another disable 0.4 s later, so listeners entering within that
            // window are still damaged.
            Invoke("DisabledCollider", 0.4f);
			StartCoroutine(ExplosionDamage(explosionListener));
		}
    }

    IEnumerator ExplosionDamage(ExplosionListener expl)
    {
        yield return new WaitForSeconds(delay);

        if (expl != null)
        {
            expl.ExplosionDamage(damage);
        }

        // Each coroutine schedules its own Destroy, and the earliest one takes effect.
        Destroy(gameObject, duration);
    }
	
}
