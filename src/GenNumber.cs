using UnityEngine;

public class GenNumber : MonoBehaviour {
    public void genWithString(long text, bool isCritical = false, bool onlyOnce = false)
    {
        DamageNumber _damageNumber = ObjectPoolManager.Instance.numberPool.PopObject() as DamageNumber;
        _damageNumber.transform.position = transform.position;
        _damageNumber.SetText(text.ToString(), isCritical, onlyOnce);

    }

    public void gen(long text, bool isCritical = false, bool onlyOnce = false)
    {
        DamageNumber _damageNumber = ObjectPoolManager.Instance.numberPool.PopObject() as DamageNumber;
        _damageNumber.transform.position = transform.position;
        _damageNumber.SetText(text.ToString(), isCritical, onlyOnce);

    }

    public void genTradeShopText(long text, bool isCritical = false, bool onlyOnce = false)
    {
        DamageNumber _damageNumber = ObjectPoolManager.Instance.numberPool.PopObject() as DamageNumber;
        _damageNumber.transform.position = transform.position;
        _damageNumber.SetText(text.ToString(), isCritical, onlyOnce);

    }

    public void genBtnText(long text, bool isCritical = false, bool onlyOnce = false)
    {
        DamageNumber _damageNumber = ObjectPoolManager.Instance.numberPool.PopObject() as DamageNumber;
        _damageNumber.transform.position = transform.position;
        _damageNumber.SetText(text.ToString(), isCritical, onlyOnce);

    }

    public void genTradeShopTextGeneral(long text, bool isCritical = false, bool onlyOnce = false)
    {
        DamageNumber _damageNumber = ObjectPoolManager.Instance.numberPool.PopObject() as DamageNumber;
        _damageNumber.transform.position = transform.position;
        _damageNumber.SetText(text.ToString(), isCritical, onlyOnce);

    }
    public void genShopBtnText(long text, bool isCritical = false, bool onlyOnce = false)
    {
        DamageNumber _damageNumber = ObjectPoolManager.Instance.numberPool.PopObject() as DamageNumber;
        _damageNumber.transform.position = transform.position;
        _damageNumber.SetText(text.ToString(), isCritical, onlyOnce);

    }
    public void genShopBtnTextGeneral(long text, bool isCritical = false, bool onlyOnce = false)
    {
        DamageNumber _damageNumber = ObjectPoolManager.Instance.numberPool.PopObject() as DamageNumber;
        _damageNumber.transform.position = transform.position;
        _damageNumber.SetText(text.ToString(),isCritical, onlyOnce);
            
    }

    public void genTradeShopBtnText(long text, bool isCritical = false, bool onlyOnce = false)
    {
        DamageNumber _damageNumber = ObjectPoolManager.Instance.numberPool.PopObject() as DamageNumber;
        _damageNumber.transform.position = transform.position;
        _damageNumber.SetText(text.ToString(), isCritical, onlyOnce);

    }

    public void genShopText(long text, bool isCritical = false, bool onlyOnce = false)
    {
        DamageNumber _damageNumber = ObjectPoolManager.Instance.numberPool.PopObject() as DamageNumber;
        _damageNumber.transform.position = transform.position;
        _damageNumber.SetText(text.ToString(), isCritical, onlyOnce);

    }
    public void genShopTextGeneral(long text, bool isCritical = false, bool onlyOnce = false)
    {
        DamageNumber _damageNumber = ObjectPoolManager.Instance.numberPool.PopObject() as DamageNumber;
        _damageNumber.transform.position = transform.position;
        _damageNumber.SetText(text.ToString(), isCritical, onlyOnce);

    }

    public void genShopTextSell(long text, bool isCritical = false, bool onlyOnce = false)
    {
        DamageNumber _damageNumber = ObjectPoolManager.Instance.numberPool.PopObject() as DamageNumber;
        _damageNumber.transform.position = transform.position;
        _damageNumber.SetText(text.ToString(), isCritical, onlyOnce);

    }

    public void genShopTextSellNothing(long text, bool isCritical = false, bool onlyOnce = false)
    {
        DamageNumber _damageNumber = ObjectPoolManager.Instance.numberPool.PopObject() as DamageNumber;
        _damageNumber.transform.position = transform.position;
        _damageNumber.SetText(text.ToString(), isCritical, onlyOnce);

    }
}
