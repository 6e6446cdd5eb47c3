/*
 * Runs the same level-gauge animation as an explicit iterator class, so each MoveNext call
 * advances one step and returns true while a wait is pending. The state field records where to
 * resume: 0 starts, 1 resumes the fill toward the next level, 2 resumes the final approach, and
 * any other value ends. Owner supplies the level data and display fields, and its expCoroutine is
 * cleared once the gauge settles. Here the gauge runs from 0 to 1, is shown as a whole percentage,
 * and each gained level grants 4 points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GameManager : MonoBehaviour
{
    private sealed partial class LevelUpRoutine : System.Collections.IEnumerator, System.IDisposable, System.Collections.Generic.IEnumerator<object> {
        internal GameManager Owner;
        internal object current;
        internal bool IsDisposed;
        internal int state;
        private long StartingExp;
        private int targetLevel;
        private float TargetRate;
        private int bonusPoints;

        public object Current {
            get { return current; }
        }

        public void Reset() {
            throw new System.NotSupportedException();
        }

        [System.Diagnostics.DebuggerHiddenAttribute]
        public void Dispose() {
            IsDisposed = true;
            state = -1;
        }

        public bool MoveNext() {
            int resumeState = state;
            // Setting -1 before dispatch means any path that returns without setting a new state
            // ends the iteration.
            state = -1;
            switch (resumeState) {
            case 0:
                StartingExp = Owner.CurrentExp;
                targetLevel = Owner.CurrentLevelIndex;
                TargetRate = Owner.ExpRate(targetLevel);
                if (Owner.isLoading) {
                    Owner.displayExpRate = TargetRate;
                    Owner.displayLevel = targetLevel;
                    Owner.levelText.text = "Lv." + Owner.displayLevel;
                    ShowExpRate();
                    return false;
                }
                Owner.audioLeveGauge.Play();
                // Shown level 2 and target 5 give 12 points.
                bonusPoints = (targetLevel - Owner.displayLevel) * 4;
                if (bonusPoints > 0) {
                    Owner.RemainPoint += bonusPoints;
                }
                break;
            // Resuming mid-fill does not call OnLevelUp again. Once the level completes, the loop
            // below checks whether more levels remain.
            case 1:
                if (FillToNextLevel()) {
                    return true;
                }
                break;
            case 2:
                return ApproachTargetRate();
            default:
                return false;
            }

            while (Owner.displayLevel < targetLevel) {
                Owner.OnLevelUp();
                if (FillToNextLevel()) {
                    return true;
                }
            }
            return ApproachTargetRate();
        }

        // Fills the gauge up to the next level; true while a frame is yielded.
        private bool FillToNextLevel() {
            if (Owner.displayExpRate < 0.99f) {
                // Each step closes a fifth of the gap: 0.5 becomes 0.6, then 0.68.
                Owner.displayExpRate = Mathf.Lerp(Owner.displayExpRate, 1f, 0.2f);
                ShowExpRate();
                current = new WaitForSeconds(0.05f);
                // A disposed iterator keeps state -1, so the next MoveNext returns false.
                if (!IsDisposed) {
                    state = 1;
                }
                return true;
            }
            Owner.displayLevel++;
            Owner.levelText.text = "Lv." + Owner.displayLevel;
            Owner.displayExpRate = 0f;
            ShowExpRate();
            return false;
        }

        // Eases the gauge toward the current level's rate; true while a frame is yielded.
        private bool ApproachTargetRate() {
            // Within 0.004 of the target counts as arrived. A shown rate above the target also
            // ends here.
            if (TargetRate - Owner.displayExpRate >= 0.004f) {
                Owner.displayExpRate = Mathf.Lerp(Owner.displayExpRate, TargetRate, 0.2f);
                ShowExpRate();
                current = new WaitForSeconds(0.05f);
                if (!IsDisposed) {
                    state = 2;
                }
                return true;
            }
            Owner.expCoroutine = null;
            state = -1;
            return false;
        }

        private void ShowExpRate() {
            Owner.levelGage.transform.localScale = new Vector3(Owner.displayExpRate, 1f, 1f);
            // P0 shows a whole percentage, so 0.456 appears as 46 percent.
            Owner.remainExpRateText.text = Owner.displayExpRate.ToString("P0");
        }
    }
}
