/*
 * Authenticates, downloads each game data table in order, then authenticates a second time to
 * decide where the player's save comes from. The part of the first auth reply before the first '/'
 * goes to VersionCheck, and a false result ends the coroutine with nothing loaded. Each table
 * fetch calls NetworkError and stops on an empty reply or when isOffline is set. After the tables,
 * the HasOldData PlayerPrefs key and the second part of the second auth reply choose among three
 * paths: loading the member record from the server, calling LoadLocalData for a new player, or
 * calling LoadLocalData for a stored save.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Collections;
using UnityEngine.SceneManagement;
public partial class LoadingManager : MonoBehaviour {

    /// <summary>
    /// This parameterless overload is a coroutine. The overload that takes reply text returns a
    /// bool and is used below.
    /// </summary>
    IEnumerator LoadServerData()
    {
        WWWForm form = new WWWForm();
        form.AddField("DEVICE_ID", SystemInfo.deviceUniqueIdentifier);
		form.AddField("VERSION", Application.version);
		form.AddField("MEMBER_NO", GameManager.Instance.MemberNo);
		form.AddField("TOKEN", GameManager.Instance.Token);

		WWW www;

        www = new WWW("https://game-server.example/wb/auth_30.php", form);
        yield return www;

        string[] responseParts;
		// Split always yields at least one element, so responseParts[0] is present even for an
		// empty reply.
		responseParts = www.text.Split('/');


        // On false, control falls through to the final yield break, and neither the label nor any
        // table changes.
        if (VersionCheck(responseParts[0])) {
            loadingText.text = "12%";

            www = new WWW("https://game-server.example/wb/data/DataMap_");
            yield return www;

            // A loader runs only on non-empty text while online. The else branch reports and
            // stops, so the later tables are never requested.
            if (!www.text.Equals(string.Empty) && !GameManager.Instance.isOffline) {
                Map.Load(www.text);
            } else {
                GameManager.Instance.NetworkError();
                yield break;
            }

            loadingText.text = "20%";

            www = new WWW("https://game-server.example/wb/data/DataSkill_");
            yield return www;

            if (!www.text.Equals(string.Empty) && !GameManager.Instance.isOffline) {
                Skill.Load(www.text);
            } else {
                GameManager.Instance.NetworkError();
                yield break;
            }

            loadingText.text = "24%";

            www = new WWW("https://game-server.example/wb/data/DataMask_");
            yield return www;

            if (!www.text.Equals(string.Empty) && !GameManager.Instance.isOffline) {
                LevelEntry.Load(www.text);
            } else {
                GameManager.Instance.NetworkError();
                yield break;
            }

            loadingText.text = "27%";

            www = new WWW("https://game-server.example/wb/data/DataPet_");
            yield return www;

            if (!www.text.Equals(string.Empty) && !GameManager.Instance.isOffline) {
                PetData.Load(www.text);
            } else {
                GameManager.Instance.NetworkError();
                yield break;
            }

            loadingText.text = "33%";

            www = new WWW("https://game-server.example/wb/data/DataPoint.CoinPlus");
            yield return www;

            if (!www.text.Equals(string.Empty) && !GameManager.Instance.isOffline) {
                DataPoint.LoadCoinPlus(www.text);
            } else {
                GameManager.Instance.NetworkError();
                yield break;
            }

            loadingText.text = "35%";

            www = new WWW("https://game-server.example/wb/data/DataPoint.CriDamage");
            yield return www;

            if (!www.text.Equals(string.Empty) && !GameManager.Instance.isOffline) {
                DataPoint.LoadCriDamage(www.text);
            } else {
                GameManager.Instance.NetworkError();
                yield break;
            }

            loadingText.text = "42%";

            www = new WWW("https://game-server.example/wb/data/DataPoint.CriRate");
            yield return www;

            if (!www.text.Equals(string.Empty) && !GameManager.Instance.isOffline) {
                DataPoint.LoadCriRate(www.text);
            } else {
                GameManager.Instance.NetworkError();
                yield break;
            }

            loadingText.text = "45%";

            www = new WWW("https://game-server.example/wb/data/DataPoint.AttackSpeed");
            yield return www;

            if (!www.text.Equals(string.Empty) && !GameManager.Instance.isOffline) {
                DataPoint.LoadAttackSpeed(www.text);
            } else {
                GameManager.Instance.NetworkError();
                yield break;
            }

            loadingText.text = "50%";

            www = new WWW("https://game-server.example/wb/data/DataPoint.Damage");
            yield return www;

            if (!www.text.Equals(string.Empty) && !GameManager.Instance.isOffline) {
                DataPoint.LoadDamage(www.text);
            } else {
                GameManager.Instance.NetworkError();
                yield break;
            }

            loadingText.text = "57%";

            www = new WWW("https://game-server.example/wb/data/DataBox_");
            yield return www;

            if (!www.text.Equals(string.Empty) && !GameManager.Instance.isOffline) {
                SpriteRecord.Load(www.text);
            } else {
                GameManager.Instance.NetworkError();
                yield break;
            }

            loadingText.text = "58%";

            www = new WWW("https://game-server.example/wb/data/DataObtainBox");
            yield return www;

            if (!www.text.Equals(string.Empty) && !GameManager.Instance.isOffline) {
                ChallengeBox.Load(www.text);
            } else {
                GameManager.Instance.NetworkError();
                yield break;
            }

            loadingText.text = "59%";

            www = new WWW("https://game-server.example/wb/data/GameManager.Exp");
            yield return www;

            if (!www.text.Equals(string.Empty) && !GameManager.Instance.isOffline) {
                GameManager.Instance.LoadExp(www.text);
            } else {
                GameManager.Instance.NetworkError();
                yield break;
            }

            loadingText.text = "61%";

            www = new WWW("https://game-server.example/wb/data/DataChallenge");
            yield return www;

            if (!www.text.Equals(string.Empty) && !GameManager.Instance.isOffline) {
                LevelRecord.Load(www.text);
            } else {
                GameManager.Instance.NetworkError();
                yield break;
            }

            loadingText.text = "66%";

            // The form still holds the first auth fields, so this adds second MEMBER_NO and TOKEN
            // entries before posting to the auth endpoint again.
            form.AddField("MEMBER_NO", GameManager.Instance.MemberNo);
			form.AddField("TOKEN", GameManager.Instance.Token);

			WWW www2 = new WWW ("https://game-server.example/wb/auth_30.php", form);
			yield return www2;

			string[] strPacket2;
			// Only the '/'-separated flag of this reply is read; its JSON part is not parsed here,
			// so the GameManager session values are not updated from it.
			strPacket2 = www2.text.Split('/');
			// With HasOldData still at its default, an "old" flag sends the coroutine to the
			// server for the save. Example: a reply of "{...}/old" splits into two elements and
			// takes the server path, while "{...}" alone has length 1 and goes to LoadLocalData.
			if (PlayerPrefs.GetString ("HasOldData", "NONE").Equals ("NONE")) {
				Debug.Log (www2.text);
				if (strPacket2.Length > 1 && strPacket2 [1].Equals ("old")) {
					Debug.Log ("기존유저 데이터 서버에서 로드");

					// This adds a third pair of MEMBER_NO and TOKEN entries to the same form.
					form.AddField ("MEMBER_NO", GameManager.Instance.MemberNo);
					form.AddField ("TOKEN", GameManager.Instance.Token);
					WWW server = new WWW ("https://game-server.example/wb/member.php", form);
					yield return server;

					// On failure HasOldData stays unset, so the next run repeats the server check.
					if (!LoadServerData (server.text)) {
						yield break;
					}
					PlayerPrefs.SetString ("HasOldData", "OK");
					// The server data is written to local storage so that later runs, which take
					// the local path once HasOldData is OK, can find it.
					GameManager.Instance.SaveLocalData_ALL ();
				} else {
					Debug.Log ("신규유저 초기화");
					LoadLocalData();
					// Each path that reaches the end sets HasOldData to OK, so later runs go
					// straight to the local branch.
					PlayerPrefs.SetString ("HasOldData", "OK");
				}
			} else {
				Debug.Log ("기존유저 데이터 로컬에서 로드");
				LoadLocalData();
				PlayerPrefs.SetString ("HasOldData", "OK");
			}

			// 78% is the last value this coroutine sets on the label.
			loadingText.text = "78%";
			yield break;
		}
		yield break;
	}
}
