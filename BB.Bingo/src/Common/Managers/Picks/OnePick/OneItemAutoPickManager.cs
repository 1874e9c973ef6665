using Facebook.Common;
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Timer;
using Core.Utils;
using Monosyne;

namespace BB.Bingo.Common.Managers.Picks.OnePick
{
	/// <summary>
	/// IOneItemAutoPickManager implementation.
	/// This class use timer and object that can picks items - IOneItemPickManager.
	/// It wait if picks items by Timer or ItemPickManager.
	/// If calls for WaitPicksAsync, timer start to count and he wait for pick.
	/// If manager picks from outside the timer stop to count and stop waiting for pick.
	/// After timer ends, 
	/// manager start to pick for ItemPickManager.LeftPicksAmount times.
	/// </summary>
	internal class OneItemAutoPickManager : IOneItemAutoPickManager
	{
		private readonly IOneItemPickManager _itemPickManager;
		private readonly IMiniGameTimer _timer;
		private readonly int _autoPickTimeMs;
		private readonly IFramePulse _framePulse;

		private CancellationTokenSource _endTokenSource;

		private bool _isAutoPick;

		private Task _pickTask = Task.CompletedTask;

		public OneItemAutoPickManager(int autoPickTimeMs, IOneItemPickManager itemPickManager, IMiniGameTimer timer, IFramePulse framePulse)
		{
			_itemPickManager = itemPickManager;
			_timer = timer;
			_autoPickTimeMs = autoPickTimeMs;
			_framePulse = framePulse;
			PickedAsync = new AsyncEvent<bool>();
			FinishedAsync = _itemPickManager.FinishedAsync;
		}

		#region public properties

		public AsyncEvent<bool> PickedAsync { get; }
		public AsyncEvent FinishedAsync { get; }
		public ItemSelection Item => _itemPickManager.Item;
		public int LeftPicksAmount => _itemPickManager.LeftPicksAmount;

		#endregion

		#region public methods

		/// <summary>
		/// One linked source per wait; cancelling it ends both the timer and the player wait.
		/// </summary>
		public Task WaitPicksAsync(CancellationToken token)
		{
			_endTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token);
			_isAutoPick = false;
			return Task.WhenAll(WaitAutoPicksAsync(_endTokenSource), WaitManagerPicksAsync(_endTokenSource));
		}

		#endregion

		private Task OnItemPickedByPlayerAsync()
		{
			StopTimerIfLastItemPicked();
			// The pick task is kept so auto-pick and cancellation can wait for the handlers to
			// finish.
			_pickTask = PickedAsync.Fire(_isAutoPick);
			return _pickTask;
		}

		private void StopTimerIfLastItemPicked()
		{
			// Cancels when the last pick arrives, so the timer stops and no auto-pick follows.
			if (LeftPicksAmount == 1)
			{
				_endTokenSource.Cancel();
			}
		}

		#region waiting

		private async Task WaitManagerPicksAsync(CancellationTokenSource tokenSource)
		{
			_itemPickManager.PickedAsync.Fired += OnItemPickedByPlayerAsync;
			try
			{
				await _itemPickManager.WaitPicksAsync(tokenSource.Token);
			}
			catch (OperationCanceledException)
			{
			}
			finally
			{
				_itemPickManager.PickedAsync.Fired -= OnItemPickedByPlayerAsync;
			}
			// Once the player picks end, the timer is stopped too.
			tokenSource.Cancel();
		}

		private async Task WaitAutoPicksAsync(CancellationTokenSource tokenSource)
		{
			try
			{
				await _timer.WaitAsync(_autoPickTimeMs, _framePulse, tokenSource.Token);
				if (tokenSource.Token.IsCancellationRequested)
				{
					return;
				}
				await AutoPickAsync(tokenSource.Token);
				tokenSource.Cancel();
			}
			catch (OperationCanceledException)
			{
				// On cancellation a pick in progress is awaited so its handlers finish before the
				// wait returns.
				await _pickTask;
			}
		}

		private async Task AutoPickAsync(CancellationToken token)
		{
			_isAutoPick = true;
			// Clicks the item as if the player did, once per remaining pick; each click raises a
			// pick with the auto flag set.
			while (_itemPickManager.LeftPicksAmount > 0)
			{
				Item.Button.DoClick();
				await _pickTask;
				token.ThrowIfCancellationRequested();
			}
		}

		#endregion
	}
}
