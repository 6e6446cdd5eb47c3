/*
 * Pooled destructible block whose HP picks its sprite and triggers its death. Gen sets max HP,
 * positions the block and increments the counters of whichever managers exist; Push decrements the
 * same counters, so each Gen pairs with one Push. Damage enters through OnDamaged, and HP at or
 * below zero calls DieByInGame, which drops coins, divides and then pushes.
 */
using UnityEngine;

public class Block : PoolableObject, HealthComponent {

	[SerializeField] protected Sprite[] sprites;
	[SerializeField] protected int AddDamageMaskNum = -1;
	protected long currentHp = 50;
	[SerializeField] float HpRate = 1;
	public virtual long Hp {
		get {
			return currentHp;
		}
		set {
			currentHp = value;
			// Sprites split HP into equal bands, with sprites[0] for full HP and later sprites as
			// HP falls.
			long step = maxHp / sprites.Length;
			if(currentHp == MaxHp) {
				spriteRenderer.sprite = sprites[0];
			}
			else if(currentHp <= 0) {
				DieByInGame();
			}
			else {
				// Finds the lowest band holding HP, e.g. maxHp 50 with 5 sprites gives step 10,
				// and HP 23 stops at i=3 (23<=30), showing sprites[2].
				for(int i = 1; i <= sprites.Length; ++i) {
					if(currentHp <= step * i) {
						spriteRenderer.sprite = sprites[sprites.Length - i];
						break;
					}
				}
			}
		}
	}
	private GenCoin genCoin;
	private SpriteRenderer spriteRenderer;
	private BlockMake blockMake;
	private Animator animator;
	private BlockDivide blockDevider;
	protected long maxHp = 50;
	public long MaxHp {
		get {
			return maxHp;
		}
		set {
			maxHp = value;
			// Setting MaxHp also refills Hp, which refreshes the sprite.
			Hp = value;
		}
	}
	protected void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		genCoin = GetComponentInChildren<GenCoin>();
		blockDevider = GetComponent<BlockDivide>();
		animator = GetComponent<Animator>();
		blockMake = GetComponent<BlockMake>();
	}

	void OnEnable() {
		Hp = maxHp;
		animator.Play("reset", 0, 0);
	}

	public virtual void OnDamaged(long damage) {
		// Damage is scaled only when the mask in use matches this block's configured mask index.
		if(Mask.UsedIndex != -1 && Mask.UsedIndex == AddDamageMaskNum) {
			damage = (long)(damage * Mask.UsedMask().Potency);
		}
		Hp -= damage;
	}

	#region push destroy method

	public override void Push() {
		// Returning early for an inactive block keeps the manager counters from being decremented
		// twice.
		if(gameObject.activeInHierarchy == false) {
			return;
		}
		if(blockMake != null) {
			blockMake.ClearMakeBlock();
		}
		base.Push();
		if(TimeattackManager.Instance) {
			TimeattackManager.Instance.BoxCount--;

		}
		if(BreakDoorBoxManager.Instance) {
			BreakDoorBoxManager.Instance.Count--;
		}
		if(MainChallengeManager.Instance) {
			MainChallengeManager.Instance.Progress--;
		}
	}

	#endregion

	#region Check Help Sprite & destory
	public virtual void DieByInGame() {
		if(gameObject.activeInHierarchy == false) {
			return;
		}
		if(MainChallengeManager.Instance == null) {
			// Coin count is the smallest integer at or above HpRate*3, e.g. HpRate 1.5 gives 5
			// coins.
			for(int i = 0; i < HpRate * 3; ++i) {
				genCoin.gen();
			}
		}
		if(blockDevider != null) {
			blockDevider.Divide();
		}
		Push();
	}
	#endregion

	#region Gen block method
	public virtual void Gen(Vector3 _position) {
		if(MainChallengeManager.Instance != null) {
			SetMaxHpByChallenge();
		}
		else {
			SetMaxHp();
		}
		transform.position = _position;
		if(blockMake != null) {
			blockMake.StartMakeBlock();
		}
		if(TimeattackManager.Instance != null) {
			TimeattackManager.Instance.BoxCount++;
		}
		if(BreakDoorBoxManager.Instance != null) {
			BreakDoorBoxManager.Instance.Count++;
		}
		if(MainChallengeManager.Instance != null) {
			MainChallengeManager.Instance.Progress++;
		}
	}
	#endregion
	protected virtual void SetMaxHp() {
		MaxHp = (long)(Map.CurrentMap.ClampedCurrentStage.HitDamage * HpRate);
	}
	protected virtual void SetMaxHpByChallenge() {
		MaxHp = LevelRecord.CurrentBlockHp;
	}
}
