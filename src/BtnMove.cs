/*
 * Touch button that starts movement in its serialized direction when pressed and ends it when
 * released, doing nothing while MainManager reports ready.
 */
using UnityEngine;

public class BtnMove : BtnBase
{
    [SerializeField]
    private int dir = 1;//direction

    public override void OnTouchDown()
    {
        //play間の押しっぱなし防止
        if (MainManager.Instance.isReady)
        {
            return;
        }

        GameManager.Instance.Vibrate();
        MainManager.Instance.MoveStart(dir);
        base.OnTouchDown();
    }

    public override void OnTouchUp()
    {
        //play間の押しっぱなし防止
        if (MainManager.Instance.isReady)
        {
            return;
        }

        MainManager.Instance.MoveEnd();
        base.OnTouchUp();
    }
}
