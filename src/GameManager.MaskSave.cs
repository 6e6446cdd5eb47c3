/*
 * Sends the player's balances, experience, owned masks, box slots and selected mask to the server
 * 0.8 seconds after starting. It logs an "ok" reply; any other reply is ignored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;


public partial class GameManager : MonoBehaviour
{
    private IEnumerator IeSaveObtainMaskAndBox()
    {
        // The values are read after this delay, so changes made meanwhile are included.
        yield return new WaitForSeconds(0.8f);

        WWWForm form = new WWWForm();
        form.AddField("TOKEN", Token);
        form.AddField("MEMBER_NO", MemberNo);
        form.AddField("DEVICE_ID", SystemInfo.deviceUniqueIdentifier);
        form.AddField("REMAIN_COIN", Coin.ToString());
        form.AddField("REMAIN_POINT", RemainPoint);
        form.AddField("REMAIN_CASH", RemainCash);
        form.AddField("CURRENT_EXP", CurrentExp.ToString());
        form.AddField("OBTAIN_MASK", Mask.Summary);        
        form.AddField("OBTAIN_BOX", ChallengeBox.SlotSummary);
        form.AddField("OBTAIN_MASK_USE_INDEX", Mask.UsedIndex);        

        WWW request = new WWW("https://api.example/wb/mask.save.php", form);
        yield return request;

        if (request.text.Equals("ok")) Debug.Log("IeSaveObtainMaskAndBox Complete");
    }
}
