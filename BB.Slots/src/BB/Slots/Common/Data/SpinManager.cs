/*
 * Gates spins in two independent ways. A suspend flag can be awaited until ContinueSpin clears it,
 * and a lock counter must be zero for StartSpinIfPossible or StartAutoSpinIfPossible to raise
 * their aggregator events.
 */
using BB.Slots.Common.Flow;
using Core.Utils;
using Telrania.BB.Ioc.Attributes;
using System;
using System.Threading.Tasks;

namespace BB.Slots.Common.Data
{
	[BindSingleton]
	internal class SpinManager : ISpinManager
	{
		private readonly MachineEventsAggregator _eventsAggregator;

		/// <summary>
		/// Each LockSpin needs a matching ReleaseSpin. After two locks and one release the counter
		/// is 1, and spin requests are dropped.
		/// </summary>
		private int _lockCounter;

		public bool IsSuspended { get; private set; }

		/// <summary>
		/// Starts with an empty delegate, so ContinueSpin can raise it with no subscribers and no
		/// null check.
		/// </summary>
		private event Action Unlocked = delegate
		{
		};

		public SpinManager(MachineEventsAggregator eventsAggregator)
		{
			_eventsAggregator = eventsAggregator;
			_lockCounter = 0;
		}

		public void SuspendSpin()
		{
			IsSuspended = true;
		}

		public void ContinueSpin()
		{
			IsSuspended = false;
			this.Unlocked();
		}

		public Task WaitAsync()
		{
			// The returned task is bound to Unlocked, which only ContinueSpin raises; IsSuspended
			// is not checked here.
			return TaskUtils.FromEvent(delegate(Action a)
			{
				Unlocked += a;
			}, delegate(Action a)
			{
				Unlocked -= a;
			}, default(System.Threading.CancellationToken));
		}

		public void LockSpin()
		{
			_lockCounter++;
		}

		public void ReleaseSpin()
		{
			_lockCounter--;
		}

		public void StartSpinIfPossible()
		{
			if (_lockCounter == 0)
			{
				_eventsAggregator.SpinClicked.Raise();
			}
		}

		public void StartAutoSpinIfPossible()
		{
			if (_lockCounter == 0)
			{
				_eventsAggregator.AutoSpinClicked.Raise();
			}
		}
	}
}
