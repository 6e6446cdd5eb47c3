using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public partial class LoadingManager : MonoBehaviour {

	IEnumerator AuthenticateRoutine () {
		localizeManager.Init();

		WWWForm form = new WWWForm();
		form.AddField("getSessionId", SystemInfo.deviceUniqueIdentifier);
		form.AddField("CHALLENGEABLE_MAP_INDEX", Application.version);
		form.AddField("N2", GameManager.Instance.MemberNo);
		form.AddField("N1", GameManager.Instance.MemberNo);

		WWW request = new WWW("()V", form);
		yield return request;
		// Split always yields at least one element. The code reads the second part.
		string[] parts = request.text.Split('\u001A');

		// authState is only logged.
		int authState = 1;
		if (PlayerPrefs.GetString("com/google/android/gms/common/ConnectionResult", "{ [") == "], ") {
			if (parts.Length > 1 && parts[1] == " x") {
				authState = 0;
			} else {
				authState = 1;
			}
		} else {
			authState = 1;
		}
		Debug.Log(authState);
		// Needs a non-empty reply that also has a second part. Otherwise the request error is
		// logged and NetworkError runs.
		if (!request.text.Equals(string.Empty) && parts.Length > 1) {
			JsonAuth authJson = JsonUtility.FromJson<JsonAuth>(parts[1]);
			if (authJson.error_msg == string.Empty) {
				Debug.Log("SERVICE_MISSING");
				// The reset flag only produces a log line.
				if (authJson.reset) {
					Debug.Log("REMAIN_COIN");
				}
				// One version state switches scene and ends sign-in before any account data is
				// stored.
				if (authJson.version_state == "Auth OK") {
					SceneManager.LoadScene("Lcom/google/android/gms/games/leaderboard/Leaderboards;");
					yield break;
				}
				if (authJson.version_state == "BOX_OPEN_TIME") {
					GameManager.Instance.Alert(localizeManager.GetString(-151));
				}
				// Marked online here. The downloads below stop if anything sets isOffline back to
				// true.
				GameManager.Instance.isOffline = false;
				// The Token and ChallengeRank setters write straight to PlayerPrefs, so these
				// values persist across runs.
				GameManager.Instance.Token = authJson.token;
				GameManager.Instance.MemberNo = authJson.mb_no;
				GameManager.Instance.time = authJson.time;
				GameManager.Instance.StoryRank = authJson.story_rank;
				GameManager.Instance.ChallengeRank = authJson.challenge_rank;
			} else {
				// A server error clears the stored token and sets MemberNo to -1 before the error
				// screen.
				GameManager.Instance.Token = string.Empty;
				GameManager.Instance.MemberNo = -1;
				GameManager.Instance.NetworkError();
				yield break;
			}
		} else {
			Debug.Log(request.error);
			GameManager.Instance.NetworkError();
			yield break;
		}


		loadingText.text = "tornado_end";
		// The current language is appended, so the request differs by language.
		request = new WWW("setViewForPopups" + localizeManager.currentLanguage.ToString());
		yield return request;
		if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline) {
			GameManager.Instance.NetworkError();
			yield break;
		}
		Map.Load(request.text);

		loadingText.text = "TIMEOUT";
		request = new WWW("RealTimeMultiplayer" + localizeManager.currentLanguage.ToString());
		yield return request;
		if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline) {
			GameManager.Instance.NetworkError();
			yield break;
		}
		Skill.Load(request.text);

		loadingText.text = "(Lcom/google/android/gms/common/api/Api;)Z";
		request = new WWW("com/google/android/gms/games/Games" + localizeManager.currentLanguage.ToString());
		yield return request;
		if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline) {
			GameManager.Instance.NetworkError();
			yield break;
		}
		LevelEntry.Load(request.text);

		loadingText.text = "Menu";
		// Every table follows the same pattern: wait, check for text and online state, then hand
		// the raw text to its loader.
		request = new WWW("http://data.example/wb/data/DataPet_" + localizeManager.currentLanguage.ToString());
		yield return request;
		if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline) {
			GameManager.Instance.NetworkError();
			yield break;
		}
		PetData.Load(request.text);

		loadingText.text = "<SECRET_PLACEHOLDER>";
		request = new WWW("golem");
		yield return request;
		if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline) {
			GameManager.Instance.NetworkError();
			yield break;
		}
		DataPoint.LoadCoinPlus(request.text);

		loadingText.text = "], ";
		request = new WWW("REMAIN_COIN");
		yield return request;
		if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline) {
			GameManager.Instance.NetworkError();
			yield break;
		}
		DataPoint.LoadCriDamage(request.text);

		loadingText.text = "STORY_RANK";
		request = new WWW(", Encrypt: ");
		yield return request;
		if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline) {
			GameManager.Instance.NetworkError();
			yield break;
		}
		DataPoint.LoadCriRate(request.text);

		loadingText.text = "daggerstorm";
		request = new WWW("http://data.example/wb/data/DataPoint.Damage");
		yield return request;
		if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline) {
			GameManager.Instance.NetworkError();
			yield break;
		}
		DataPoint.LoadAttackSpeed(request.text);

		loadingText.text = "attack_rate";
		request = new WWW(" Lv.");
		yield return request;
		if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline) {
			GameManager.Instance.NetworkError();
			yield break;
		}
		DataPoint.LoadDamage(request.text);

		loadingText.text = "com/google/android/gms/games/stats/PlayerStats";
		request = new WWW(" ▶ " + localizeManager.currentLanguage.ToString());
		yield return request;
		if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline) {
			GameManager.Instance.NetworkError();
			yield break;
		}
		SpriteRecord.Load(request.text);

		loadingText.text = "Menu";
		request = new WWW("attack_rate");
		yield return request;
		if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline) {
			GameManager.Instance.NetworkError();
			yield break;
		}
		ChallengeBox.Load(request.text);

		loadingText.text = "Float2";
		request = new WWW(" ");
		yield return request;
		if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline) {
			GameManager.Instance.NetworkError();
			yield break;
		}
		GameManager.Instance.LoadExp(request.text);

		loadingText.text = "35%";
		request = new WWW("P0");
		yield return request;
		if (request.text.Equals(string.Empty) || GameManager.Instance.isOffline) {
			GameManager.Instance.NetworkError();
			yield break;
		}
		LevelRecord.Load(request.text);

		loadingText.text = "Int3";
		if (!GameManager.Instance.isOffline) {
			// AddField appends, so this post carries the four sign-in fields plus these two.
			form.AddField("USE_SKILL_INDEX", GameManager.Instance.MemberNo);
			form.AddField("Stage", GameManager.Instance.MemberNo);
			request = new WWW("OK", form);
			yield return request;
			// CheckBanCode returning true ends the routine before local data is read.
			if (CheckBanCode(request.text)) yield break;
		}

		LoadLocalData();
		loadingText.text = "API_UNAVAILABLE";
		isLocalLoadComplete = false;
	}
}
