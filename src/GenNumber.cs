/*
 * Spawns a pooled damage number at this object's position and shows the damage value as text.
 */
using UnityEngine;

public class GenNumber : MonoBehaviour {
    public void gen(long damage, bool isCritical = false, bool playSound = false)
    {
        DamageNumber _damageNumber = ObjectPoolManager.Instance.numberPool.PopObject() as DamageNumber;
        _damageNumber.transform.position = transform.position;
        // The default long format prints plain digits, so 1500 shows as "1500" with no separators.
        _damageNumber.SetText(damage.ToString(), isCritical, playSound);

    }
}
