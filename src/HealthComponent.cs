// What Damaged and CatchExitBox hit: a block or a boss.
public interface HealthComponent
{
	long Hp { get; }
	void OnDamaged(long damage);
	void Push();
}
