/*
 * Drives a round in the main scene: starting play, per-frame input and the fire trail, ending a
 * round on a clear, a retry or a story failure, and animation-event callbacks that move the
 * character or mark targets. isReady is the shared gate. MainEnd sets it to true, after which
 * Update, NormalAttackStart and ChallengeClear do nothing, and GameStart clears it. The mode
 * managers are optional singletons checked for null, so the same calls serve both story and
 * challenge scenes.
 */
using System.Collections;
using UnityEngine;

public partial class MainManager : MonoBehaviour {
	public static MainManager Instance {
		get {
			return instance;
		}
	}

	public void GameStart(){
		isReady = false;

		keyWrap.SetActive (true);

		// The bounds sit at 2% and 98% of the viewport width, converted to world x through the
		// main camera.
		LeftBound = Camera.main.ViewportToWorldPoint (new Vector3 (0.02f, 0, 0)).x;
		RightBound = Camera.main.ViewportToWorldPoint (new Vector3 (0.98f, 0, 0)).x;

        GameManager.Instance.audioClick.Play ();
	}

	public void OnClickPlay(){
		Time.timeScale = 1f;
		uiBackMenu.SetActive (false);
	}

	public void OnClickReady(){
		CharacterAnimator.Play ("idle");

		// The time-attack manager starts only outside the main-scene tutorial. The other managers
		// start whenever they exist.
		if (TimeattackManager.Instance != null && !GameManager.Instance.TutorialCheckInMainScene ())
			TimeattackManager.Instance.GameStart ();

		if (BreakDoorBoxManager.Instance != null)
			BreakDoorBoxManager.Instance.GameStart ();

		if (MainChallengeManager.Instance != null)
			MainChallengeManager.Instance.GameStart ();
	}

	public void gen(){
		FragmentGenerator.gen ();
	}

	void Update () {
		if (isReady)
			return;

		#region My input
		InputTouch ();
		#endregion

		if(IsFiring)
		{
			// The absolute horizontal speed is added once per frame. When the total reaches 150, a
			// fire unit spawns at the character and the total resets to zero.
			FireTimer += Mathf.Abs (CharacterBody.velocity.x);

			if (FireTimer >= 150f) {
				Instantiate (fireWalkUnit).transform.position = charactor.transform.position;
				FireTimer = 0;
			}
		}
	}

	public void NormalAttackStart(){
		if (isReady)
			return;

		CharacterAnimator.SetBool ("keydown", true);
	}

	#region ExitGame
	void MainEnd(){
		// MoveEnd and NormalAttackEnd run before isReady is set, because MoveEnd returns early
		// once isReady is true.
		ObjectPoolManager.Instance.CleanAllBox ();

		GameManager.Instance.headerCanvas.SetActive (true);

		MoveEnd ();
		NormalAttackEnd ();

		isReady = true;
	}

	public void ChallengeClear(){
		if (isReady)
			return;

		MainEnd ();

		GameManager.Instance.audioWin.Play ();

		// A null box means this level gave no box. The no-box panel is shown and nothing is saved.
		var box = ChallengeBox.Add (LevelRecord.CurrentChallengeLevel);
		if (box == null) {
			uiClearChallengeWhenNoneObtainBox.SetActive (true);
			uiClearChallengeWhenObtainBox.SetActive (false);
		} else {
			uiClearChallengeWhenNoneObtainBox.SetActive (false);
			uiClearChallengeWhenObtainBox.SetActive (true);

			uiClearChallengeBoxName.text = box.GradeData.Name;
			uiClearChallengeBoxIcon.sprite = box.GradeData.Icon;
			uiClearChallengeBoxInfo.text = box.LevelInfo;

			GameManager.Instance.SaveObtainMaskAndBox ();
		}

		uiClearChallengeTitle.text = LocalizeManager.instance.GetString (90) + " " + LevelRecord.CurrentChallengeLevel + LocalizeManager.instance.GetString (91);

		uiClearChallenge.SetActive (true);

		// Level 100 hides both next buttons.
		if (LevelRecord.CurrentChallengeLevel == 100) {
			uiClearChallengeWhenObtainBoxNextBtn.SetActive (false);
			uiClearChallengeWhenNoneObtainBoxNextBtn.SetActive (false);
		}

		// Clearing the best level posts it to leaderboard 1, then raises the best by one, so the
		// next level becomes the new target.
		if (LevelRecord.CurrentChallengeLevel == LevelRecord.BestChallengeLevel) {
			GooglePlayManager.Instance.PostLeaderboard (1, LevelRecord.BestChallengeLevel);

			LevelRecord.BestChallengeLevel++;
		}

		GameManager.Instance.StartSaveStageClear ();
	}

	public void OnClickRetry(){
		MainEnd ();

		// A challenge manager in the scene means a challenge retry; otherwise the story restarts.
		if (MainChallengeManager.Instance != null)
			RetryGameChallenge ();
		else
			RetryGameStory ();
	}

	public void RetryGameChallenge(){
		GameManager.Instance.StartChallenge ();
	}

	private void RetryGameStory(){
		GameManager.Instance.StartStory ();
	}

	public void StoryFail(){
		MainEnd ();

		GameManager.Instance.audioCancel.Play ();

		uiFailStoryTitle.text = Map.CurrentMap.Name + " " + Map.CurrentMap.ClampedCurrentStage.Index + " " + LocalizeManager.instance.GetString (93); 
		uiFailStory.SetActive (true);
	}
	#endregion

	#region MainGame Anim Callback
	private void dashEnd(){
		// Moves the character 8 units against the sign of localScale.x, clamped to 5%–95% of the
		// viewport width. For example, x = 0 with scale.x = 1 gives -8 before clamping.
		float x = charactor.transform.position.x - charactor.transform.localScale.x * 8f;
		x = Mathf.Max (Camera.main.ViewportToWorldPoint (Vector3.one * 0.05f).x, x);
		x = Mathf.Min (Camera.main.ViewportToWorldPoint (Vector3.one * 0.95f).x, x);

		charactor.transform.position = new Vector3 (x, charactor.transform.position.y, 0f);
	}

	private void baldoEnd(){
		float x = charactor.transform.position.x - charactor.transform.localScale.x * 10f;
		x = Mathf.Max (Camera.main.ViewportToWorldPoint (Vector3.one * 0.05f).x, x);
		x = Mathf.Min (Camera.main.ViewportToWorldPoint (Vector3.one * 0.95f).x, x);

		// The effect is stretched 0.4 per unit of travel and centred between the old and new x.
		// This is why it is placed before the character moves at the end.
		float distance = Mathf.Abs (charactor.transform.position.x - x);

		baldoEffectAnim.gameObject.SetActive (true);
		baldoEffectAnim.transform.localScale = new Vector3 (0.4f * distance, 1f, 1f);
		baldoEffectAnim.transform.position = new Vector3 ((charactor.transform.position.x + x) / 2f, -2.5f, 0f);
		baldoEffectAnim.Play ("baldoeffect", 0, 0f);

		charactor.transform.position = new Vector3 (x, charactor.transform.position.y, 0f);
	}

	private void baldoEffectOff(){
		baldoEffectAnim.gameObject.SetActive (false);
	}

	private void Step(){
		charactor.transform.position = new Vector3 (charactor.transform.position.x - charactor.transform.localScale.x * 0.4f, charactor.transform.position.y, 0f);
	}

	private void tornadoStart_Gamegi(){
		Tornado t = Instantiate (tornado);
		// The tornado's x is random within -8..8 world units, at the character's height.
		t.transform.position = new Vector3 (Random.Range (-8f, 8f), charactor.transform.position.y, 0f);
	}
	#endregion

    #region Effect For Game
    private void DeathMarkDoor_Gamegi(){
        GameObject[] charTargets = GameObject.FindGameObjectsWithTag("door");
		for (int i = 0; i < charTargets.Length; i++) {
			charTargets[i].GetComponent<Damaged> ().CreateDeathMark();
		}
    }

    private void DeathMark_Gamegi()
    {
        // Marks every object tagged "box", then every door through DeathMarkDoor_Gamegi.
        GameObject[] charTargets = GameObject.FindGameObjectsWithTag("box");
        for (int i = 0; i < charTargets.Length; i++)
        {
            charTargets[i].GetComponent<Damaged>().CreateDeathMark();
        }
        DeathMarkDoor_Gamegi();
    }

    #region Golem
    private void golemIdleStart()
    {
        golemIdle.SetActive(false);
    }

    private void golemIdleEnd()
    {
        golemIdle.SetActive(true);
    }

    private IEnumerator IAttackTrans()
    {
        // Both return hand-written enumerators, which StartCoroutine drives like iterator methods.
        return new SplitRoutine { Owner = this };
    }

    private IEnumerator IGolemEnd()
    {
        return new GolemEndRoutine { Owner = this };
    }
    #endregion
    #endregion
}
