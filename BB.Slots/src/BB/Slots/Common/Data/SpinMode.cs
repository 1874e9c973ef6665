/*
 * Counts granted spins and tracks whether one is running: AddSpins raises the count, UseSpin takes
 * one and marks a spin in progress, and EndSpin clears that mark.
 */
using Telrania.BB.Ioc.Attributes;
using System;

namespace BB.Slots.Common.Data
{
	[BindSingleton]
	public class SpinMode : ISpinMode
	{
		private bool _isSpinInProgress;

		public int SpinsCount { get; private set; }

		public bool IsActive => SpinsCount > 0 || _isSpinInProgress;

		/// <summary>
		/// After AddSpins(1) and UseSpin, SpinsCount is 0 but a spin is in progress, so this stays
		/// true until EndSpin.
		/// </summary>
		public bool IsLastSpin => SpinsCount == 0 && IsActive;

		public event Action<int> SpinUsed = delegate
		{
		};

		public event Action<int> SpinsAdded = delegate
		{
		};

		public void AddSpins(int count)
		{
			SpinsCount += count;
			this.SpinsAdded(SpinsCount);
		}

		public void UseSpin()
		{
			SpinsCount--;
			_isSpinInProgress = true;
			this.SpinUsed(SpinsCount);
		}

		public void EndSpin()
		{
			_isSpinInProgress = false;
		}
	}
}
