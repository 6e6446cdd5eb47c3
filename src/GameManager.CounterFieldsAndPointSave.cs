/*
 * Hand-written iterator types nested in GameManager. CountRollIterator here holds fields and
 * exposes its current value. StatsUploadIterator is a three-step state machine: it waits 0.8 s,
 * then posts the player's coin, point, cash, experience and DataPoint upgrade levels to the
 * server, then logs completion when the reply is "ok". Calling Dispose stops it from advancing to
 * a later step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
    private sealed partial class CountRollIterator : IEnumerator, IDisposable, IEnumerator<object>
    {
        internal int TargetValue;
        internal GameManager owner;
        internal object current;
        internal bool disposed;
        internal int state;

        object IEnumerator.Current
        {
            get
            {
                return current;
            }
        }
    }

    private sealed class StatsUploadIterator : IEnumerator, IDisposable, IEnumerator<object>
    {
        internal WWWForm Form;
        internal WWW Request;
        internal GameManager Owner;
        internal object CurrentValue;
        internal bool DisposeRequested;
        internal int State;

        /// <summary>
        /// State is set to -1 before the switch, so a finished, disposed or unknown step falls
        /// through and returns false. Trace: step 0 yields the wait and moves to 1, step 1 yields
        /// the request and moves to 2, and step 2 reads the reply and ends.
        /// </summary>
        public bool MoveNext()
        {
            int step = State;
            State = -1;

            switch (step)
            {
                case 0:
                    CurrentValue = new WaitForSeconds(0.8f);
                    // If Dispose ran, State stays -1 and the next MoveNext returns false instead
                    // of sending the form.
                    if (!DisposeRequested)
                    {
                        State = 1;
                    }
                    return true;
                case 1:
                    Form = new WWWForm();

                    Form.AddField("TOKEN", Owner.Token);
                    Form.AddField("MEMBER_NO", Owner.MemberNo);
                    Form.AddField("DEVICE_ID", SystemInfo.deviceUniqueIdentifier);
                    // Coin and CurrentExp are turned into strings before they are added; the other
                    // values go to AddField as they are.
                    Form.AddField("REMAIN_COIN", Owner.Coin.ToString());
                    Form.AddField("REMAIN_POINT", Owner.RemainPoint);
                    Form.AddField("REMAIN_CASH", Owner.RemainCash);
                    Form.AddField("CURRENT_EXP", Owner.CurrentExp.ToString());
                    Form.AddField("ATTACK_SPEED_LEVEL", DataPoint.AttackSpeedLevel);
                    Form.AddField("DAMAGE_LEVEL", DataPoint.DamageLevel);
                    Form.AddField("CRITICAL_RATE_LEVEL", DataPoint.CriticalRateLevel);
                    Form.AddField("CRITICAL_DAMAGE_LEVEL", DataPoint.CriticalDamageLevel);
                    Form.AddField("COIN_PLUS_LEVEL", DataPoint.CoinPlusLevel);

                    Request = new WWW("https://game-server.example/wb/point.save.php", Form);
                    // The WWW request itself is yielded, so the coroutine runner resumes this
                    // iterator only after the request completes, and step 2 can then read
                    // Request.text.
                    CurrentValue = Request;
                    if (!DisposeRequested)
                    {
                        State = 2;
                    }
                    return true;
                case 2:
                    if (Request.text.Equals("ok"))
                    {
                        Debug.Log("IeSavePointData Complete");
                    }
                    State = -1;
                    break;
            }

            return false;
        }

        object IEnumerator.Current
        {
            get
            {
                return CurrentValue;
            }
        }

        object IEnumerator<object>.Current
        {
            get
            {
                return CurrentValue;
            }
        }

        /// <summary>
        /// Dispose sets the flag and resets State, so any later MoveNext ends at once.
        /// </summary>
        public void Dispose()
        {
            DisposeRequested = true;
            State = -1;
        }

        /// <summary>
        /// The iterator cannot be restarted; to run the upload again, create a new one.
        /// </summary>
        public void Reset()
        {
            throw new NotSupportedException();
        }
    }
}
