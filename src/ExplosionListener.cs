/// <summary>
/// Whatever an explosion damages: tanks and mines.
/// </summary>
public interface ExplosionListener {

	void ExplosionDamage(int damage);
}
