/*
 * Shows btmGage for eight seconds, then hides it and sets the animator's attack_rate float to
 * DataPoint.CurrentAttackSpeed. SplitRoutine is an enumerator driven by MoveNext, with Owner set
 * and State starting at 0. Its first step yields a WaitForSeconds and its second step ends the
 * sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public partial class MainManager : MonoBehaviour
{
    private sealed class SplitRoutine : IEnumerator, System.IDisposable, IEnumerator<object>
    {
        internal MainManager Owner;
        internal object CurrentValue;
        internal bool IsDisposed;
        internal int State;

        object System.Collections.Generic.IEnumerator<object>.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return CurrentValue;
            }
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public void Reset()
        {
            // Rewinding is not supported, so a finished or disposed instance stays at State -1.
            throw new System.NotSupportedException();
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public void Dispose()
        {
            this.IsDisposed = true;
            this.State = -1;
        }

        public bool MoveNext()
        {
            int state = State;
            // State is cleared to -1 before the switch, so an unknown state, or a step that
            // throws, ends the sequence.
            State = -1;
            switch (state)
            {
                case 0:
                    Owner.btmGage.SetActive(true);
                    CurrentValue = new WaitForSeconds(8f);
                    // If Dispose ran during this step, State stays -1 and the next MoveNext
                    // returns false without hiding the gauge.
                    if (!IsDisposed)
                    {
                        State = 1;
                    }
                    return true;
                case 1:
                    Owner.btmGage.SetActive(false);
                    Owner.CharacterAnimator.SetFloat("attack_rate", DataPoint.CurrentAttackSpeed);
                    State = -1;
                    break;
            }
            return false;
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public SplitRoutine()
        {
        }

        object System.Collections.IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHiddenAttribute]
            get
            {
                return CurrentValue;
            }
        }
    }
}
