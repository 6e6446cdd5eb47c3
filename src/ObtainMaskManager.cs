/*
 * Shows what an opened challenge box gave. Open writes the reward amounts, rolls and adds a mask
 * or a pet, fills the texts and icons and plays the obtain animation. Next then loads the Mask or
 * Pet scene to match. A single instance is reached through Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ObtainMaskManager : MonoBehaviour {

	private static ObtainMaskManager instance;

	public static ObtainMaskManager Instance
	{
		get { return instance; }
	}

	[SerializeField]
	private Image boxIcon, maskIcon;
	
	[SerializeField]
	private Text maskGrade, maskName, getCash, getCoin, getExp;

	private Animator anim;

	/// <summary>
	/// Set by Open and read by Next, so Open must run first for the scene to match the reward.
	/// </summary>
	bool isMask = true;
		

	/// <summary>
	/// Values 0, 1 and 2 pick a sound; any other value plays nothing.
	/// </summary>
	void AniEvent(int i)
	{
		switch (i)
		{
			case 0:
				GameManager.Instance.audioBeep.Play ();
				break;
			case 1:
				GameManager.Instance.audioMaskBoxBreak.Play ();
				break;
			case 2:
				GameManager.Instance.audioMaskBoxMove.Play ();
				break;
		}
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			anim = GetComponentInChildren<Animator>();
		}
		else
		{
			// A later copy removes its whole GameObject, so the first instance stays in place.
			DestroyImmediate(gameObject);
		}
	}

	// 보유 상품 전달.
	public void Open(ChallengeBox openBoxInfo, bool isPetBox)
	{
		getExp.text =  openBoxInfo.RewardExp.ToString("N0");
		getCoin.text = openBoxInfo.RewardCoin.ToString("N0");
		getCash.text = openBoxInfo.RewardCash.ToString("N0");

		if (isPetBox)
		{
			boxIcon.sprite = ShopManager.Instance.petBoxSprite;

			Pet pet = Pet.AddByPetGrade (GetRandomGradeForPet(), openBoxInfo.ChallengeLevel);
			maskGrade.text = pet.GradeText ();
			maskGrade.color = pet.GradeColor ();
			maskName.text = pet.Record.Name;
			maskIcon.sprite = pet.Record.Icon;

			isMask = false;
		}
		else
		{
			boxIcon.sprite = openBoxInfo.GradeData.Icon;

			float rand = Random.Range (0f, 100f);

			// About one roll in a hundred gives a pet at the box's own grade instead of a mask.
			if (rand < 1f)
			{
				Pet pet = Pet.AddByPetGrade (openBoxInfo.Grade, openBoxInfo.ChallengeLevel);
				maskGrade.text = pet.GradeText ();
				maskGrade.color = pet.GradeColor ();
				maskName.text = pet.Record.Name;
				maskIcon.sprite = pet.Record.Icon;

				isMask = false;
			}
			else
			{
				Mask mask = Mask.AddByMaskGrade (openBoxInfo.Grade, openBoxInfo.ChallengeLevel);
				maskGrade.text = mask.GradeText ();
				maskGrade.color = mask.GradeColor ();
				maskName.text = mask.Definition.Name;
				maskIcon.sprite = mask.Definition.Icon;

				isMask = true;
			}
		}

		anim.Play ("ObtainMask");
	}

	public void Next()
	{
		if (isMask)
			SceneManager.LoadScene ("Mask");
		else
			SceneManager.LoadScene ("Pet");
	}


	int GetRandomGradeForPet()
	{
		float random = Random.Range (0f, 100f);
		Debug.Log (random);
		// For example, 12.3 is not below 5 but is below 20, giving grade 2; the odds are about 5,
		// 15, 25 and 55 percent for grades 3 to 0.
		if (random < 5) 			return 3;
		else if (random < 20)		return 2;
		else if (random < 45)		return 1;
		else 						return 0;
	}
}
