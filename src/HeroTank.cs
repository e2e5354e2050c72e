using UnityEngine;

/// <summary>
/// The player's tank: it drives on the ground plane and turns its tower as the sticks say. Its health
/// shows in the HUD bar, and its end is the game over.
/// </summary>
public class HeroTank : BaseTank {

	public enum TypeBullets { OneBounce, Triple, Curve, MineCurve, Target, Power }

	public TypeBullets typeBullet;

	public Transform tower;
	public Transform transformAim1;
	public Transform transformAim2;

	public float speed = 5;

	const float MAX_HEALTH = 3;

	float health;
	bool isDisabled;

	void Awake ()
	{
		GameManager.hero = this;
	}

	protected override void Start ()
	{
		health = countHealth;
	}

	/// <summary>
	/// axis is the stick's, each component in -1..1: x moves along x and y along z, for this frame.
	/// </summary>
	public void MoveTo(Vector2 axis)
	{
		if (isDisabled) {
			return;
		}
		transform.position += new Vector3 (axis.x, 0, axis.y) * speed * Time.deltaTime;
		if (axis.x != 0 || axis.y != 0) {
			transform.rotation = Quaternion.Euler (0, Mathf.Atan2 (axis.x, axis.y) * Mathf.Rad2Deg, 0);
		}
	}

	/// <summary>
	/// Turns the tower toward the touched screen point, as seen from the tank on screen.
	/// </summary>
	public void CalculateAngleTower(Vector2 screenPoint, bool isTouch)
	{
		if (isDisabled) {
			return;
		}
		Vector2 direction = screenPoint - (Vector2)Camera.main.WorldToScreenPoint (transform.position);
		tower.rotation = Quaternion.Euler (0, Mathf.Atan2 (direction.x, direction.y) * Mathf.Rad2Deg, 0);
	}

	public void Disabled()
	{
		isDisabled = true;
	}

	protected override void LoseHealth()
	{
		// With double health (the X2 reward) a hit costs half a point.
		health -= (LevelProgressManager.instance && LevelProgressManager.instance.isDoubleHealth) ? 0.5f : 1;
		countHealth = Mathf.CeilToInt (health);
		GameManager.instance.RefreshHealthBar (health / MAX_HEALTH * 100);
	}

	protected override void Dead()
	{
		GameManager.instance.StartShowGameOver ();
	}
}
