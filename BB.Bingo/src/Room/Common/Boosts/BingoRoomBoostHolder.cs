/*
 * Follows one boost type for the session's city and shows its activation and expiry on at most one
 * timer view. It re-raises those changes as its own Activated and Expired events. The constructor
 * subscribes to the boosts manager, so Dispose is needed to unsubscribe and stop any countdown.
 * While a view is attached and a boost is current, a Countdown on the frame pulse is started at
 * the boost's expiration, and each Updated time span is forwarded to the view. _currentBoost holds
 * the boost that incoming expiry notifications are matched against.
 */
using System;
using System.Linq;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Session;
using BB.Features.Boosts;
using BB.Features.Boosts.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.YAUI;

namespace BB.Bingo.Room.Common.Boosts
{
	internal class BingoRoomBoostHolder : IBingoRoomBoostHolder, IDisposable
	{
		private readonly BoostType _boostType;
		private readonly IBingoSession _bingoSession;
		private readonly IBoostsManager _boostsManager;

		private Countdown _boostTimerCountdown;
		private readonly IFramePulse _framePulse;

		private IBoostTimerView _timerView;

		/// <summary>
		/// Latest active boost of this type as read from the manager, or null when none was found.
		/// </summary>
		private BoostModel _currentBoost;

		public event Action Activated = () => { };
		public event Action Expired = () => { };

		public BingoRoomBoostHolder(BoostType boostType, IBingoSession bingoSession, IBoostsManager boostsManager, IFramePulse framePulse)
		{
			_boostType = boostType;
			_bingoSession = bingoSession;
			_boostsManager = boostsManager;
			_framePulse = framePulse;

			_boostsManager.BoostActivated += OnBoostActivated;
			_boostsManager.BoostExpired += OnBoostExpired;
		}

		/// <summary>
		/// Asks the manager for the session's city on each read, independent of _currentBoost and
		/// of whether a view is attached.
		/// </summary>
		public bool IsActive => _boostsManager.IsCityBoostActive(_bingoSession.City.Id, _boostType);

		public void SetBoostTimerView(IBoostTimerView timerView)
		{
			if (_timerView != null)
			{
				throw new BingoGameException("Timer view is already set at BingoRoomBoostHolder. Please check usage or add multiple views support. ");
			}

			_timerView = timerView;

			// When several boosts of this type are listed, LastOrDefault takes the last one. Null
			// sends the view to the expired state without starting a timer.
			_currentBoost = _boostsManager.GetActiveBoosts().LastOrDefault(b => b.Type == _boostType);

			if (_currentBoost == null)
			{
				_timerView.SetExpiredState();
				return;
			}

			_timerView.SetActivatedState();
			StartTimer();
		}

		public void ClearBoostTimerView()
		{
			StopTimer();
			_timerView = null;
		}

		public void ChangeBoostTimerView(IBoostTimerView timerView)
		{
			// Clearing _timerView before the call lets the swap pass the already-set check in
			// SetBoostTimerView.
			StopTimer();
			_timerView = null;
			SetBoostTimerView(timerView);
		}

		public void Dispose()
		{
			_boostsManager.BoostActivated -= OnBoostActivated;
			_boostsManager.BoostExpired -= OnBoostExpired;

			StopTimer();
		}

		private void OnTimerCountdownUpdated(TimeSpan timeSpan)
		{
			_timerView.SetTime(timeSpan);
		}

		private void OnBoostActivated(BoostModel model)
		{
			if (model.Type != _boostType)
				return;

			// The boost is re-read from the manager rather than taken from the event, so it
			// matches what SetBoostTimerView would pick.
			_currentBoost = _boostsManager.GetActiveBoosts().LastOrDefault(b => b.Type == _boostType);

			// Without a view no countdown runs, but Activated is still raised.
			if (_timerView != null)
			{
				StartTimer();
				_timerView.SetActivateState();
			}
			
			Activated();
		}

		private void OnBoostExpired(BoostModel model)
		{
			// An expiry for a boost other than _currentBoost is ignored, including when no boost
			// is current.
			if (model.Type != _boostType || _currentBoost != model)
				return;

			_timerView?.SetExpireState();

			StopTimer();

			Expired();
		}

		private void StartTimer()
		{
			// Stopping first keeps a restart from leaving the previous countdown subscribed and
			// running.
			StopTimer();

			_boostTimerCountdown = new Countdown(_framePulse, 1000f, 0f);
			_boostTimerCountdown.Updated += OnTimerCountdownUpdated;
			_boostTimerCountdown.Start(_currentBoost.Expiration);
		}

		private void StopTimer()
		{
			// The null check lets StopTimer be called repeatedly, for example from Dispose after
			// ClearBoostTimerView.
			if (_boostTimerCountdown != null)
			{
				_boostTimerCountdown.Updated -= OnTimerCountdownUpdated;

				_boostTimerCountdown.Stop();
				_boostTimerCountdown.Dispose();
				_boostTimerCountdown = null;
			}
		}
	}
}
