using UnityEngine;

public class Damaged : MonoBehaviour {

	Deathmark d;
	HealthComponent h;
	Animator ani;
	Rigidbody2D rig;
	AudioSource[] sounds;
	GenNumber gn;

	void Awake(){
		h = GetComponent<HealthComponent> ();
		d = GetComponentInChildren<Deathmark> ();
		ani = GetComponent<Animator> ();
		rig = GetComponent<Rigidbody2D> ();
		gn = GetComponentInChildren<GenNumber> ();
		sounds = GetComponentsInChildren<AudioSource> ();
	}

	void OnEnable(){
		ani.Play("init", 0, 0f);
		rig.AddTorque (Random.Range (-30, 30));
		d.gameObject.SetActive (false);
	}

	void OnTriggerEnter2D(Collider2D a){ TriggerOn (a); }

	public void TriggerOn(Collider2D a){

        if (a.GetComponent<Attack>() != null)
        {

            Attack aa = a.GetComponent<Attack>();
			
			long d = aa.Damage;
			bool hit = false;
			if(this.d.gameObject.activeInHierarchy){
				d = (long)(d * Skill.GetByCode ("deathmark").Rate);
				if(Mask.UsedIndex == 13)
					d = (long)(d * Mask.UsedMask ().Potency);
				this.d.gameObject.SetActive (false);
				hit = true;
			}
			
			if (gameObject.activeInHierarchy) ani.Play ("block", 0, 0f);
			
			h.OnDamaged (d);
			gn.gen (d, aa.isCri, h.Hp <= 0);
			
			rig.AddTorque(Random.Range(-30f,30f));
            if (aa.Velocity == Vector2.zero)
                rig.AddForce(new Vector2(Random.Range(-300f, 300f), Random.Range(300f, 600f)));
            else if (aa.isForce)
                rig.AddForce(aa.Velocity * 100f);
            else
                rig.AddForce(new Vector2(-MainManager.Instance.charactor.transform.localScale.x * aa.Velocity.x * 100f, aa.Velocity.y * 100f));
			
			if(gameObject.activeInHierarchy){
                if (hit)
                    sounds[2].Play();
                else
                {
                    if (aa.isCri)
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
		if(d.gameObject.activeInHierarchy){
			damage = (long)(damage * Skill.GetByCode ("deathmark").Rate);
			if(Mask.UsedIndex == 13)
				damage = (long)(damage * Mask.UsedMask ().Potency);
			d.gameObject.SetActive (false);
			marked = true;
		}

		if (gameObject.activeInHierarchy) ani.Play ("block", 0, 0f);

		h.OnDamaged (damage);
		gn.gen (damage, attack.isCri, h.Hp <= 0);

		rig.AddTorque(Random.Range(-30f,30f));
		if (attack.Velocity == Vector2.zero)
			rig.AddForce(new Vector2(Random.Range(-300f, 300f), Random.Range(300f, 600f)));
		else if (attack.isForce)
			rig.AddForce(attack.Velocity * 100f);
		else
			rig.AddForce(new Vector2(-MainManager.Instance.charactor.transform.localScale.x * attack.Velocity.x * 100f, attack.Velocity.y * 100f));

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
		d.gameObject.SetActive (true);
	}

}
