using UnityEngine;

// The challenge boss: its health is the challenge's score, and its hits drive the boss behaviours
// beside it (dash, blocks, division).
public class Boss : MonoBehaviour, HealthComponent
{
	public Rigidbody2D rigid;
	private long maxHealth;
	private long health;
	private BossDash dash;
	private BossMakeBlockOnDamaged blockMaker;
	private BossDivide divide;

	public long MaxHealth {
		get { return maxHealth; }
	}

	public long Health {
		get { return health; }
	}

	public long Hp {
		get { return health; }
	}

	// This boss's health plus the share its parts bring when it divides.
	public long TotalMaxHealth {
		get { return maxHealth + (divide != null ? divide.DivideCostTotal : 0); }
	}

	void Awake()
	{
		rigid = GetComponent<Rigidbody2D>();
		dash = GetComponent<BossDash>();
		blockMaker = GetComponent<BossMakeBlockOnDamaged>();
		divide = GetComponent<BossDivide>();
	}

	public void Gen(Vector3 position, long hp)
	{
		transform.position = position;
		maxHealth = hp;
		health = hp;
		if (MainChallengeManager.Instance != null && !MainChallengeManager.Instance.bossList.Contains(this))
			MainChallengeManager.Instance.bossList.Add(this);
		if (divide != null)
			divide.DivideReady();
	}

	public void OnDamaged(long damage)
	{
		health -= damage;
		if (MainChallengeManager.Instance != null)
			MainChallengeManager.Instance.Score -= damage;
		if (damage > 0)
		{
			if (dash != null) dash.Do();
			if (blockMaker != null) blockMaker.Do();
		}
		if (health < 0)
		{
			if (divide != null) divide.Divide();
			Push();
		}
	}

	public void Push()
	{
		gameObject.SetActive(false);
	}
}
