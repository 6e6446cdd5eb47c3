/*
 * Pooled popup that shows a number centred on this object with child sprite renderers, which are
 * found in Awake. SetText stores the text, and Init restarts the animation, lays out and fills the
 * digits, and may play a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageNumber : PoolableObject
{
	public SpriteRenderer[] childs;
	[SerializeField] private AudioSource audioDie;
	public string num;
	
	private Animator anim;
	
	private void Awake()
	{
		anim = GetComponent<Animator>();
		childs = GetComponentsInChildren<SpriteRenderer>();
	}
	
	public void SetText(string tx, bool isCritical = false, bool playSound = false)
	{
		num = tx;
		Init(isCritical, playSound);
	}
	
	public void SetText(long tx, bool isCritical = false, bool playSound = false)
	{
		num = tx.ToString();
		Init(isCritical, playSound);
	}
	private void Init(bool isCritical=false, bool playSound=false)
	{
		// Starts the "reset" state from time 0, so a reused object replays its animation.
		anim.Play("reset", 0, 0);
		
		float gap = 0.3f;
		if(isCritical) gap = 0.45f;
		
		for (int i = 0; i < childs.Length; ++i)
		{
			if (i < num.Length)
			{
				// Digits are centred around x = 0: four digits with gap 0.3 land at -0.6, -0.3, 0
				// and 0.3.
				childs[i].transform.localPosition = Vector3.right * ((i - (num.Length / 2.0f)) * gap);
				
				int charIndex = num[i] - 48;
				if (isCritical) childs[i].sprite = GameManager.Instance.number2Sprites[charIndex];
				else childs[i].sprite = GameManager.Instance.number1Sprites[charIndex];

				childs[i].enabled = true;
			}
			else
			{
				childs[i].enabled = false;
			}
		}
		
		if(playSound) AudioPlayDie();
	}

	private void AudioPlayDie()
	{
		audioDie.Play();
	}
}
