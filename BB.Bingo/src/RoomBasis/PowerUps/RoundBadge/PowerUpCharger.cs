/*
 * Runs a power-up badge as a state machine. SetPowerUps loads a queue of power-up types. Each
 * ChargeAsync call adds one charge step, and when the step count reaches DaubCount the badge
 * enters Ready. SetInProgress marks the power-up as in use, and ReleasePowerUp then dequeues it,
 * plays the explosion, runs an optional cooldown and returns to Idle. Each real state change
 * raises StateChanged and drives the badge view components, while progress bars animate on the
 * view's frame pulse and stop on the shared cancellation token. Super-charger mode swaps the daub
 * count and cooldown multiplier.
 */
using IPowerUpsAnalytics = BB.Bingo.RoomBasis.PowerUps.Common.Communication.Analytics.IPowerUpsAnalytics;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Communication.Analytics;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views;
using BB.Features.PowerUps.Models;
using BB.Features.PowerUps.Views;
using BB.Logging;
using BB.Utils;
using DynamicConfig;
using Monosyne.Actions.Interval;
using Monosyne.Utils;
using BB.MonosyneExt.Utils;
using XLog;

namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge
{
	internal  class PowerUpCharger : IPowerUpCharger, IDisposable
	{
		/// <summary>
		/// The empty default handler lets the State setter call Invoke without a null check.
		/// </summary>
		public event Action<PowerUpState, PowerUpState> StateChanged = (from, to) => { };

		/// <summary>
		/// The head of the queue is the current power-up, and ReleasePowerUp dequeues it.
		/// </summary>
		private readonly Queue<PowerUpType> _powerUps = new Queue<PowerUpType>();
		
		private readonly IPowerUpBadgeView _powerUpView;
		private readonly IBingoPowerUpsViewsFactory _powerUpViewsFactory;
		private readonly IBingoRoomSoundsPlayer  _bingoRoomSoundsPlayer;
		private readonly IBingoCardsInfoProvider _bingoCardsInfoProvider;
		private readonly IPowerUpsInfoProvider _powerUpsInfoProvider;
		private readonly IPowerUpsAnalytics _powerUpsAnalytics;
		private readonly CancellationToken _cancellationToken;
		private readonly int _chargeDuration;
		private readonly int _superChargerCooldownDuration;
		private readonly BingoPowerupChargerDataModel _dataModel;
		
		/// <summary>
		/// Linked to the constructor token, and cancelled by Reset and SetInProgress to end the
		/// ready-indicator loop.
		/// </summary>
		private readonly RepeatableLinkedCancellationTokenSource _readyIndicatorTokenSource;
		/// <summary>
		/// Counts the charge steps done toward DaubCount; ToIdleState sets it back to zero.
		/// </summary>
		private int _chargingCounter ;
		private int _readyIndicationCount;
		private bool _isSuperCharger;
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(PowerUpCharger), LogCategory.Bingo);
		private PowerUpState _state;

		public PowerUpCharger(
			IPowerUpBadgeView powerUpView,
			IBingoPowerUpsViewsFactory powerUpViewsFactory,
			IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
			IBingoCardsInfoProvider bingoCardsInfoProvider,
			IDynamicConfig dynamicConfig,
			IPowerUpsInfoProvider powerUpsInfoProvider,
			IPowerUpsAnalytics powerUpsAnalytics,
			BingoPowerupChargerDataModel dataModel,
			CancellationToken cancellationToken = default)
		{
			
			_powerUpView = powerUpView;
			_powerUpViewsFactory = powerUpViewsFactory;
			_bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
			_bingoCardsInfoProvider = bingoCardsInfoProvider;
			_powerUpsInfoProvider = powerUpsInfoProvider;
			_powerUpsAnalytics = powerUpsAnalytics;
			_cancellationToken = cancellationToken;
			_dataModel = dataModel;
			
			// Both durations are in milliseconds and are read once, at construction.
			_chargeDuration = dynamicConfig.Get<int>("bingo_game:power_up_charge_duration_ms");
			_superChargerCooldownDuration = dynamicConfig.Get<int>("bingo_game:power_up_super_charger_cooldown_duration_ms");
			_readyIndicatorTokenSource = new RepeatableLinkedCancellationTokenSource(cancellationToken);
			
			SetupSectors();
		}
		
		public bool IsPowerUpAvailable => _powerUps.Count > 0;
		
		public PowerUpType CurrentPowerUp => _powerUps.Count > 0 ? _powerUps.Peek() : PowerUpType.Generic;

		public PowerUpState State
		{
			get => _state;
			private set
			{
				// Setting the current value again is ignored, so StateChanged fires only on a real
				// transition.
				if (_state == value) return;
				var from = _state;
				_state = value;
				StateChanged.Invoke(from, _state);
				Log.Info($"StateChanged. State: {_state}.");
			}
		}

		private int DaubCount => _isSuperCharger ? _dataModel.DaubSuperChargerCount :  _dataModel.DaubCount;
		/// <summary>
		/// For example, with CooldownSeconds 10 and SuperChargerCooldownMod 0.5 this gives 5000 ms
		/// in super-charger mode and 10000 ms otherwise.
		/// </summary>
		private float CooldownMilliseconds => ( _isSuperCharger ? _dataModel.CooldownSeconds * _dataModel.SuperChargerCooldownMod : _dataModel.CooldownSeconds) * 1_000;
		/// <summary>
		/// Cooldown is skipped only when the zero-cooldown feature is enabled and CooldownSeconds
		/// is not positive.
		/// </summary>
		private bool IsCooldownActive => !_powerUpsInfoProvider.InfoModel.PowerUpsZeroCooldownModel.IsEnabled || _dataModel.CooldownSeconds > 0;
		
		public void SetPowerUps(int[] powerUpsInts)
		{
			Log.Debug(nameof(SetPowerUps));
			_powerUps.Clear();
			
			foreach (var powerUpInt in powerUpsInts)
			{
				_powerUps.Enqueue((PowerUpType)powerUpInt);
			}

			// The badge is redrawn only from Idle or ClickToBuy; a charge, ready or cooldown in
			// progress keeps its state.
			if (State.In(PowerUpState.Idle, PowerUpState.ClickToBuy))
			{
				ToIdleState();
			}
		}

		public void ActivateSuperCharger()
		{
			Log.Debug(nameof(ActivateSuperCharger));
			_isSuperCharger = true;
			_powerUpView.PowerUpComponent.ToSuperChargedState();
			// _chargingCounter is not reset here, so further charges compare it against the new
			// DaubCount.
			SetupSectors();
		}

		public async Task ChargeAsync()
		{
			Log.Debug(nameof(ChargeAsync));
			// Charging needs a queued power-up, an Idle or Charging state and a step still left to
			// fill.
			if (IsPowerUpAvailable &&  State.In( PowerUpState.Idle, PowerUpState.Charging) && (_chargingCounter < DaubCount) )
			{
				// With DaubCount 4 and counter 1, the bar animates from 0.25 to 0.5 and the
				// counter becomes 2.
				var start = _chargingCounter;
				var currentChargingCounter = ++_chargingCounter;
				ToChargingState();
				await AnimateProgressAsync(_powerUpView.PowerUpComponent.SetChargingProgressValue, _chargeDuration, start,  currentChargingCounter, DaubCount);
				// A cancelled animation ends here, so no separator is drawn and Ready is not
				// reached.
				if (_cancellationToken.IsCancellationRequested)
					return;
				_powerUpView.PowerUpComponent.ShowSectorSeparator(DaubCount, currentChargingCounter);
				
				// Ready is entered exactly on the last step; later calls fail the counter check in
				// the guard.
				if (currentChargingCounter == DaubCount)
				{
					ToReadyState();
				}
			}
		}

		/// <summary>
		/// The method is async void, so callers cannot await the release. The button is re-enabled
		/// in any state, but the release itself runs only from InProgress.
		/// </summary>
		public async void ReleasePowerUp()
		{
			Log.Debug(nameof(ReleasePowerUp));
			_powerUpView.PowerUpComponent.EnableButton();
			if (State == PowerUpState.InProgress)
			{
				// Dequeued before the animations, so CurrentPowerUp already reports the next
				// queued type.
				var currentPowerUp = _powerUps.Dequeue();
				_powerUpView.ZeroCooldownComponent.ShowPowerupExplosionAnimation();
				await _powerUpView.AutoReleaseComponent.ShowPowerupExplosionAnimationAsync(_cancellationToken);
				if (_cancellationToken.IsCancellationRequested)
					return;
				_powerUpView.PowerUpComponent.ResetSeparators();
				// The released type is passed on so the cooldown length can depend on it.
				if (IsCooldownActive)
				{
					await ToCoolingDownStateAsync(currentPowerUp);
					if (_cancellationToken.IsCancellationRequested)
						return;
				}
				// ToIdleState picks Idle, PurchaseDisabled or ClickToBuy from the remaining queue
				// and clears both bars.
				ToIdleState();
			}
		}

		public void Reset()
		{
			Log.Debug(nameof(Reset));
			_isSuperCharger = false;
			ToIdleState();
			_powerUpView.PowerUpComponent.Reset();
			_readyIndicatorTokenSource.Cancel();
			_powerUpView.PowerUpComponent.HideReadyIndicator();
		}

		public void SetInProgress()
		{
			_readyIndicatorTokenSource.Cancel();
			_powerUpView.PowerUpComponent.HideReadyIndicator();
			// Restarts the impression count so each ready period reports from 1.
			_readyIndicationCount = 0;
			Log.Debug(nameof(SetInProgress));
			State = PowerUpState.InProgress;
			_powerUpView.PowerUpComponent.DisableButton();
		}

		public void Dispose()
		{
			_readyIndicatorTokenSource.Dispose();
		}

		private async Task SetPowerUpIconAsync()
		{
			Log.Debug(nameof(SetPowerUpIconAsync));
			var powerUpIconViewOperation = await _powerUpViewsFactory.CreateIconViewAsync(CurrentPowerUp, _cancellationToken);
			// If the load completed but cancellation was requested, the icon view is disposed
			// because no component takes it.
			if (powerUpIconViewOperation.IsCompleted && !_cancellationToken.IsCancellationRequested)
			{
				_powerUpView.PowerUpComponent.SetPowerUpIcon(powerUpIconViewOperation.Result);
			}
			else if(powerUpIconViewOperation.IsCompleted)
			{
				powerUpIconViewOperation.Result.Dispose();
			}
		}

		private Task AnimateProgressAsync(Action<float> setValues, float duration, int start, int end, int max )
		{
			Log.Debug(nameof(AnimateProgressAsync));
			var action = new InterpolateIntervalAction<float>()
				.WithParameters(duration,CalculateRelativeValue(start, max), CalculateRelativeValue(end, max), MathHelper.LinearInterpolation);
			
			action.ValueChange += setValues;
			return action.StartActionAsync(_powerUpView.Content.GetFramePulse(), _cancellationToken);
		}

		private static float CalculateRelativeValue(int value, int max)
		{
			return (float) value / max;
		}
		
		private float GetCooldownDuration(PowerUpType currentPowerUp)
		{
			// A released SuperCharger uses its configured cooldown, while other types use the
			// data-model cooldown, which is scaled in super-charger mode.
			var actualDuration = currentPowerUp == PowerUpType.SuperCharger ? _superChargerCooldownDuration : CooldownMilliseconds;
			Log.Debug($"{nameof(GetCooldownDuration)}[{actualDuration}]");
			return actualDuration;
		}

		private void ToIdleState() 
		{
			Log.Debug(nameof(ToIdleState));
			// With power-ups queued the badge is idle. Otherwise, purchase settings choose between
			// a no-power-ups text and a buy prompt.
			if (IsPowerUpAvailable)
			{
				State = PowerUpState.Idle;
				_powerUpView.PowerUpComponent.ToIdleState();
				_powerUpView.PowerUpComponent.SetPowerUpDefaultIcon();
				_powerUpView.AutoReleaseComponent.HighlightPowerUp();
			}
			else if (!_bingoCardsInfoProvider.IsPowerUpsPurchaseEnabled)
			{
				State = PowerUpState.PurchaseDisabled;
				_powerUpView.PowerUpComponent.ToNoPowerUpsTextState();
				_powerUpView.PowerUpComponent.SetPowerUpDefaultIcon();
				_powerUpView.AutoReleaseComponent.HighlightPowerUp();
			}
			else
			{
				State = PowerUpState.ClickToBuy;
				_powerUpView.PowerUpComponent.ToClickToBuyTextState();
				_powerUpView.PowerUpComponent.SetBuyCoinsIcon();
			}

			// Every branch resets the charge counter and both progress bars.
			_chargingCounter = 0;
			_powerUpView.PowerUpComponent.SetChargingProgressValue(0f);
			_powerUpView.RegularPowerUpComponent.SetCoolingDownProgressValue(0f);
		}

		private void ToChargingState()
		{
			Log.Debug(nameof(ToChargingState));
			State = PowerUpState.Charging;
			_powerUpView.PowerUpComponent.ToChargingState();
		}

		/// <summary>
		/// The method is async void, and State stays Charging until the icon has loaded, so Ready
		/// observers see the icon in place.
		/// </summary>
		private async void ToReadyState()
		{
			Log.Debug(nameof(ToReadyState));
			await SetPowerUpIconAsync();
			_powerUpView.PowerUpComponent.ToReadyState();
			_bingoRoomSoundsPlayer.PlaySound("mc_sfxPowerupBtn");

			// The indicator loop starts only when the remote info model enables it.
			if (_powerUpsInfoProvider.InfoModel.PowerUpsReadyIndicator.IsEnabled)
			{
				ShowReadyIndicator(_powerUpsInfoProvider.InfoModel.PowerUpsReadyIndicator.DelayMs);
			}
			State = PowerUpState.Ready;
		}

		private Task ToCoolingDownStateAsync(PowerUpType currentPowerUp)
		{
			Log.Debug(nameof(ToCoolingDownStateAsync));
			State = PowerUpState.CoolingDown;
			_powerUpView.PowerUpComponent.SetPowerUpDefaultIcon();
			_powerUpView.RegularPowerUpComponent.ToCoolingDownState();
			_powerUpView.AutoReleaseComponent.HighlightPowerUp();
			_bingoRoomSoundsPlayer.PlaySound("mc_sfxPowerupCooldown");
			// Values 1, 0 and max 1 drain the cooldown bar from full to empty over the chosen
			// duration.
			return AnimateProgressAsync(_powerUpView.RegularPowerUpComponent.SetCoolingDownProgressValue, GetCooldownDuration(currentPowerUp), 1, 0, 1);
		}

		private async void ShowReadyIndicator(float delayMs)
		{
			var token = _readyIndicatorTokenSource.Token;
			// Each pass waits the delay, records an impression and plays the indicator, and the
			// loop repeats until Reset or SetInProgress cancels the token.
			while (!token.IsCancellationRequested)
			{
				await MonosyneTimer.WaitSafeAsync(delayMs, _powerUpView.Content.GetFramePulse(), token);
				// This second check stops a cancellation during the wait from sending one more
				// impression.
				if (token.IsCancellationRequested)
					break;
				_readyIndicationCount++;
				_powerUpsAnalytics.SendReadyIndicatorImpression(CurrentPowerUp, _readyIndicationCount);
				await _powerUpView.PowerUpComponent.ShowReadyIndicatorAsync();
			}
		}

		private void SetupSectors()
		{
			// One sector is drawn for each daub needed, so the number follows super-charger mode.
			_powerUpView.PowerUpComponent.SetSectorsCount(DaubCount);
		}
	}
}
