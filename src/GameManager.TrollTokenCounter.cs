/*
 * Rolls the shown troll-token count toward RemainTrollToken, one small step every 0.01 seconds,
 * and beeps on some steps. It clears trollTokenCoroutine on its owner when the count matches.
 * State 0 starts, 1 resumes a step, and every other value ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
	private sealed partial class CountRollIterator : object, IDisposable, IEnumerator, IEnumerator<object>
	{
		[DebuggerHidden]
		public CountRollIterator()
		{
		}

		public bool MoveNext()
		{
			int num = this.state;
			this.state = -1;
			switch (num)
			{
			case 0:
				this.TargetValue = this.owner.RemainTrollToken;
				if (this.owner.isLoading)
				{
					this.owner.displayedTrolltoken = this.TargetValue;
					this.owner.trolltokenText.text = this.owner.displayedTrolltoken.ToString("N0");
					return false;
				}
				break;
			case 1:
				break;
			default:
				return false;
			}
			if (this.TargetValue != this.owner.displayedTrolltoken)
			{
				// The int cast truncates, so each step closes about a fifth of the gap: counting
				// from 0 toward 100 gives 20, then 36.
				this.owner.displayedTrolltoken = (int)Mathf.Lerp(this.owner.displayedTrolltoken, this.TargetValue, 0.2f);
				// Truncation can stall short of the target: 96 toward 100 stays at 96. A repeated
				// value therefore jumps straight to the target.
				if (this.owner.displayedTrolltoken == this.owner.previousDisplayedTrolltoken)
				{
					this.owner.displayedTrolltoken = this.TargetValue;
					this.owner.previousDisplayedTrolltoken = -1;
				}
				// Beeps when the last digit is 0 to 3.
				if (this.owner.displayedTrolltoken % 10 <= 3)
				{
					this.owner.audioBeep.Play();
				}
				this.owner.trolltokenText.text = this.owner.displayedTrolltoken.ToString("N0");
				this.owner.previousDisplayedTrolltoken = this.owner.displayedTrolltoken;
				this.current = new WaitForSeconds(0.01f);
				if (!this.disposed)
				{
					this.state = 1;
				}
				return true;
			}
			this.owner.trollTokenCoroutine = null;
			this.state = -1;
			return false;
		}

		[DebuggerHidden]
		public void Reset()
		{
			throw new NotSupportedException();
		}

		[DebuggerHidden]
		public void Dispose()
		{
			this.disposed = true;
			this.state = -1;
		}

		object IEnumerator<object>.Current
		{
			[DebuggerHidden]
			get
			{
				return this.current;
			}
		}
	}
}
