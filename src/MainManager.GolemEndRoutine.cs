/*
 * Ends a golem effect on the owning MainManager after a delay, as a coroutine: the first MoveNext
 * yields an 8-second wait, and the next clears the golem animator flag, the golemRoutine reference
 * and the golemIdle object, then finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class MainManager : MonoBehaviour {
	private sealed partial class GolemEndRoutine :
		IDisposable, IEnumerator, IEnumerator<object> {
		internal object CurrentValue;
		internal MainManager Owner;
		internal bool IsDisposed;
		/// <summary>
		/// 0 before the wait, 1 after it, -1 once finished or disposed.
		/// </summary>
		internal int State;
		
		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}
		
		object IEnumerator.Current {
			[DebuggerHidden]
			get {
				return this.CurrentValue;
			}
		}
		
		object IEnumerator<object>.Current {
			[DebuggerHidden]
			get {
				return this.CurrentValue;
			}
		}
		
		[DebuggerHidden]
		public void Dispose()
		{
			this.IsDisposed = true;
			this.State = -1;
		}
		
		public bool MoveNext()
		{
			int num = this.State;
			// Resetting first means an unknown state simply returns false.
			this.State = -1;
			switch (num) {
			case 0:
				this.CurrentValue = new WaitForSeconds(8f);
				// If disposed, State stays -1, so the next MoveNext ends without cleanup.
				if (!this.IsDisposed) {
					this.State = 1;
				}
				return true;
			case 1:
				this.Owner.CharacterAnimator.SetBool("golem", false);
				this.Owner.golemRoutine = null;
				this.Owner.golemIdle.SetActive(false);
				this.State = -1;
				break;
			}
			return false;
		}
	}
}
