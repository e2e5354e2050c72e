using UnityEngine;

/// <summary>
/// A tank with countHealth points. Each explosion costs one point, and at zero the tank is destroyed and
/// leaves a stickman ragdoll. A tank that isn't the hero is an enemy that GameManager counts.
/// </summary>
public class BaseTank : MonoBehaviour, ExplosionListener {

	public int countHealth = 3;

	protected virtual void Start ()
	{
		GameManager.instance.IncreaseEnemyTanks (this);
	}

	public void ExplosionDamage(int damage)
	{
		// A destroyed tank takes no more damage.
		if (countHealth <= 0) {
			return;
		}
		Instantiate (GameManager.instance.prefabEffectExplosionDamage, transform.position, Quaternion.identity);
		LoseHealth ();
		if (countHealth <= 0) {
			Instantiate (GameManager.instance.prefabEffectDead, transform.position, Quaternion.identity);
			GameManager.instance.AddStickmanRagdoll (transform.position);
			Dead ();
			Destroy (gameObject);
		}
	}

	protected virtual void LoseHealth()
	{
		countHealth--;
	}

	protected virtual void Dead()
	{
		GameManager.instance.DecreaseEnemyTanks (this);
	}
}
