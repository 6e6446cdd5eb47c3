/*
 * Reacts to hits on a physics body by computing damage, applying it to health, spawning a damage
 * number, knocking the body and playing a sound. Awake caches the components every later call
 * uses, and OnEnable resets the pose and hides the death mark. CreateDeathMark arms the mark, and
 * the next hit consumes it, multiplying damage and picking the marked sound.
 */
using UnityEngine;

public class Damaged : MonoBehaviour {

	Deathmark deathmark;
	HealthComponent health;
	Animator animator;
	Rigidbody2D body;
	AudioSource[] sounds;
	GenNumber numberGen;

	void Awake(){
		health = GetComponent<HealthComponent> ();
		deathmark = GetComponentInChildren<Deathmark> ();
		animator = GetComponent<Animator> ();
		body = GetComponent<Rigidbody2D> ();
		numberGen = GetComponentInChildren<GenNumber> ();
		sounds = GetComponentsInChildren<AudioSource> ();
	}

	/// <summary>
	/// Runs on each enable, so a re-enabled object restarts its init animation unmarked.
	/// </summary>
	void OnEnable(){
		animator.Play("init", 0, 0f);
		body.AddTorque (Random.Range (-30, 30));
		deathmark.gameObject.SetActive (false);
	}

	void OnTriggerEnter2D(Collider2D other){ TriggerOn (other); }

	public void TriggerOn(Collider2D other){

        // Colliders without an Attack are ignored; the steps match the Attack overload below.
        if (other.GetComponent<Attack>() != null)
        {

            Attack attack = other.GetComponent<Attack>();
			
			long damage = attack.Damage;
			bool marked = false;
			if(deathmark.gameObject.activeInHierarchy){
				// The casts truncate: 100 damage at rate 2.5 gives 250, then potency 1.2 gives
				// 300.
				damage = (long)(damage * Skill.GetByCode ("deathmark").Rate);
				if(Mask.UsedIndex == 13)
					damage = (long)(damage * Mask.UsedMask ().Potency);
				deathmark.gameObject.SetActive (false);
				marked = true;
			}
			
			if (gameObject.activeInHierarchy) animator.Play ("block", 0, 0f);
			
			health.OnDamaged (damage);
			// Called after OnDamaged so the last argument tells whether this hit left Hp at zero
			// or below.
			numberGen.gen (damage, attack.isCri, health.Hp <= 0);
			
			body.AddTorque(Random.Range(-30f,30f));
            // A zero velocity pops the body upward at random; otherwise x is scaled against the
            // character's localScale.x, so scale 1 and velocity.x 2 give a force of -200.
            if (attack.Velocity == Vector2.zero)
                body.AddForce(new Vector2(Random.Range(-300f, 300f), Random.Range(300f, 600f)));
            else if (attack.isForce)
                body.AddForce(attack.Velocity * 100f);
            else
                body.AddForce(new Vector2(-MainManager.Instance.charactor.transform.localScale.x * attack.Velocity.x * 100f, attack.Velocity.y * 100f));
			
			if(gameObject.activeInHierarchy){
                // Sounds follow child order: 0 normal, 1 critical, 2 marked, so three sources are
                // needed.
                if (marked)
                    sounds[2].Play();
                else
                {
                    if (attack.isCri)
                        sounds[1].Play();
                    else
                        sounds[0].Play();
                }
			}
		}
	}

	public void TriggerOn(Attack attack){

		if (attack == null)
			return;

		long damage = attack.Damage;
		bool marked = false;
		if(deathmark.gameObject.activeInHierarchy){
			damage = (long)(damage * Skill.GetByCode ("deathmark").Rate);
			if(Mask.UsedIndex == 13)
				damage = (long)(damage * Mask.UsedMask ().Potency);
			deathmark.gameObject.SetActive (false);
			marked = true;
		}

		if (gameObject.activeInHierarchy) animator.Play ("block", 0, 0f);

		health.OnDamaged (damage);
		numberGen.gen (damage, attack.isCri, health.Hp <= 0);

		body.AddTorque(Random.Range(-30f,30f));
		if (attack.Velocity == Vector2.zero)
			body.AddForce(new Vector2(Random.Range(-300f, 300f), Random.Range(300f, 600f)));
		else if (attack.isForce)
			body.AddForce(attack.Velocity * 100f);
		else
			body.AddForce(new Vector2(-MainManager.Instance.charactor.transform.localScale.x * attack.Velocity.x * 100f, attack.Velocity.y * 100f));

		if(gameObject.activeInHierarchy){
			if (marked)
				sounds[2].Play();
			else if (attack.isCri)
				sounds[1].Play();
			else
				sounds[0].Play();
		}
	}

	public void CreateDeathMark(){
		// Stays armed until the next hit or the next OnEnable.
		deathmark.gameObject.SetActive (true);
	}

}
