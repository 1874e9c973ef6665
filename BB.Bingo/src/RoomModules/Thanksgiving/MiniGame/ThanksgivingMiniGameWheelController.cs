/*
 * Runs the Thanksgiving wheel mini-game, in which every outcome comes from the model's
 * PickedSectors list. OnStart waits the configured delay and plays the fill-wheel animation. If
 * enabled, it starts the tooltip without waiting for it. It then waits for a single pick on the
 * spin button, and that pick runs all spins in a row. Events raised by the spins counter and the
 * wheel drive the process. They lay sector values out at a random offset, update the
 * remaining-spins display, and ask for the winning sector while the wheel rotates. The handlers
 * share _madeSpinsCount, _wheelSectorsOffset, _wheelSectorIndex and _wheelAngle. Each spin changes
 * these in a fixed order: offset, then index and angle, then the count.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Common.Managers.Picks.OnePick;
using BB.Bingo.Common.Sounds;
using BB.Bingo.RoomModules.Thanksgiving.Common;
using BB.Bingo.RoomModules.Thanksgiving.Common.Communication.Service;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views;
using BB.Bingo.Room.Common.Mods;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame
{
	internal class ThanksgivingMiniGameWheelController : ControllerWithResultBase<Unit>
	{
		private readonly IThanksgivingCommunicationService _thanksgivingCommunicationService;
		private readonly IThanksgivingMiniGameWheelComponent _wheelComponent;
		private readonly IThanksgivingMiniGameSpinsCounterComponent _spinsCounterComponent;
		private readonly ThanksgivingWheelModel _wheelModel;
		private readonly ThanksgivingConfig _config;
		private readonly IFramePulse _framePulse;
		private readonly Random _random;
		private readonly IOneItemAutoPickManagerFactory _oneItemPickManagerFactory;
		private readonly int _totalSpinsNumber;
		private readonly int _sectorsTotalCount;
		private readonly int _maxValueSectorModelIndex;
		private readonly float _sectorAngleDegrees;
		private readonly IBingoSoundPlayer _soundPlayer;
		private int _madeSpinsCount;
		private int _wheelSectorIndex;
		private float _wheelAngle;
		private int _wheelSectorsOffset;
		/// <summary>
		/// Both tasks start completed so that ShowFillWheelAnimationAsync can await them even when
		/// the button or fill events never fired.
		/// </summary>
		private Task _fillWheelTask = Task.CompletedTask;
		private Task _showButtonTask = Task.CompletedTask;
		private System.Threading.CancellationTokenSource _showTooltipTokenSource;

		public ThanksgivingMiniGameWheelController(
			Parameters parameters,
			IThanksgivingCommunicationService thanksgivingCommunicationService,
			Random random,
			IOneItemAutoPickManagerFactory oneItemPickManagerFactory,
			IFeatureModsSoundPlayerProvider modsSoundPlayerProvider)
		{
			_thanksgivingCommunicationService = thanksgivingCommunicationService;
			_wheelComponent = parameters.MiniGameContentView.WheelComponent;
			_spinsCounterComponent = parameters.MiniGameContentView.SpinsCounterComponent;
			_wheelModel = parameters.WheelModel;
			_config = parameters.Config;
			_framePulse = parameters.FramePulse;
			_random = random;
			_oneItemPickManagerFactory = oneItemPickManagerFactory;

			// One spin is made per predetermined sector id, and _madeSpinsCount indexes into this
			// list.
			_totalSpinsNumber = _wheelModel.PickedSectors.Count;
			_sectorsTotalCount = _wheelComponent.Sectors.Count;
			// The model index of the highest-value sector, used by UpdateWheelSectorsOffset to
			// place that sector on a chosen view position.
			_maxValueSectorModelIndex = ThanksgivingUtils.IndexOfSectorWithMaxValue(_wheelModel.Sectors);
			_sectorAngleDegrees = ThanksgivingUtils.CalculateSectorAngleDegrees(_wheelModel.Sectors.Count);
			_soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.Thanksgiving);
		}

		public override bool HasFastInitialization => true;

		/// <summary>
		/// This counts down as _madeSpinsCount is incremented after each rotation, so IsLastSpin is
		/// true while the final spin is being prepared.
		/// </summary>
		private int SpinsLeft => _totalSpinsNumber - _madeSpinsCount;
		private bool IsLastSpin => SpinsLeft == 1;
		private bool IsFirstSpin => _madeSpinsCount == 0;

		protected override void OnInitialize()
		{
		}

		/// <summary>
		/// Counter events are subscribed before the flow runs because the fill animation inside it
		/// raises them. Complete is called only after the flow, including the pick wait, finishes.
		/// </summary>
		protected override async void OnStart()
		{
			_spinsCounterComponent.ShowWheelSectorsRewardsRequired += OnShowWheelSectorsRewardsRequired;
			_spinsCounterComponent.SetSpinsCountRequired += OnSetSpinsCountRequired;

			//@formatter:off
			await new Flow(StopToken, "Start ThanksgivingMiniGameWheelController")
				.WithTask(() => MonosyneTimer.WaitSafeAsync(_config.StartMiniGameDelayMs, _framePulse, StopToken))
				.WithTask(ShowFillWheelAnimationAsync).WithVoid(ShowTooltip, _wheelModel.IsTooltipEnabled)
				.WithTask(WaitSpinsAsync)
				.Run();
			//@formatter:on

			Complete(Unit.Nothing);
		}

		/// <summary>
		/// Detaches the counter handlers that OnStart attached.
		/// </summary>
		protected override void OnStop()
		{
			_spinsCounterComponent.ShowWheelSectorsRewardsRequired -= OnShowWheelSectorsRewardsRequired;
			_spinsCounterComponent.SetSpinsCountRequired -= OnSetSpinsCountRequired;
		}

		protected override void OnDispose()
		{
		}

		/// <summary>
		/// This runs when the spin button is picked. The timer sound stops and any pending tooltip
		/// wait is cancelled, and nothing else runs if the controller died while the button was
		/// hiding.
		/// </summary>
		private async Task OnSpinButtonClickedAsync(bool value)
		{
			_soundPlayer.StopSound("sound_timer");
			_showTooltipTokenSource?.Cancel();
			await _wheelComponent.ButtonWithTimerComponent.HideButtonAsync();
			if (IsControllerDead)
			{
				return;
			}

			_wheelComponent.ButtonWithTimerComponent.SetButtonStubView();

			// The handler is attached only for the duration of the spin loop and is detached after
			// it, even if the loop ended because the controller stopped.
			_wheelComponent.SetWinSectorRequired += OnSetWinSectorRequired;
			// The loop also ends early once the controller is no longer alive.
			for (var i = 0; i < _totalSpinsNumber && IsControllerAlive; i++)
			{
				// The first spin skips reset and refill because OnStart already filled the wheel.
				// The rotation option is drawn from 1 through MiniGameWheelRotationOptionsCount
				// inclusive. The count is incremented only after rotation, so
				// OnSetWinSectorRequired reads this spin's picked sector.
				var flow = new Flow(StopToken, $"{nameof(ThanksgivingMiniGameWheelComponent)} - processing spin {i}");
				if (i > 0)
				{
					//@formatter:off
					flow.WithTask(ResetSectorsValuesAsync)
						.WithTask(ShowFillWheelAnimationAsync)
						.WithTask(() => MonosyneTimer.WaitSafeAsync(_config.MiniGameSpinDelayMs, _framePulse, StopToken));
					//@formatter:on
				}

				//@formatter:off
				flow.WithTask(() => _wheelComponent.StartRotationAsync(_random.Next(1, _config.MiniGameWheelRotationOptionsCount + 1), StopToken))
					.WithVoid(() => { _madeSpinsCount++; })
					.WithTask(ShowFeedCharacterAnimationAsync);
				//@formatter:on

				await flow.Run();
			}

			_wheelComponent.SetWinSectorRequired -= OnSetWinSectorRequired;

			if (IsControllerAlive)
			{
				await _wheelComponent.HideWheelAsync();
			}
		}

		/// <summary>
		/// Chooses a new offset, then writes the model sectors' values and indicators into
		/// consecutive view sectors starting at that offset, stepping with the view sector count.
		/// The fill animations are kept in _fillWheelTask for ShowFillWheelAnimationAsync to await.
		/// </summary>
		private void OnShowWheelSectorsRewardsRequired()
		{
			UpdateWheelSectorsOffset();

			var wheelSectorViewIndex = _wheelSectorsOffset;
			foreach (var sectorModel in _wheelModel.Sectors)
			{
				// First throws if no indicator carries the sector's id.
				var sectorIndicatorView = _wheelComponent.SectorIndicators.First(x => x.SectorId == sectorModel.Id);
				_wheelComponent.Sectors[wheelSectorViewIndex].SetValue(sectorModel.Value);
				_wheelComponent.Sectors[wheelSectorViewIndex].SetIndicator(sectorIndicatorView);

				wheelSectorViewIndex = ThanksgivingUtils.GetIncrementedSectorIndex(wheelSectorViewIndex, 1, _sectorsTotalCount);
			}

			_fillWheelTask = Task.WhenAll(_wheelComponent.Sectors.Select(x => x.ShowFillSectorAnimationAsync()));
		}

		/// <summary>
		/// Shows the count after the coming spin: with 3 spins and none made, it shows 2. The count
		/// is hidden once SpinsLeft is at or below the configured threshold.
		/// </summary>
		private void OnSetSpinsCountRequired()
		{
			if (SpinsLeft > _config.MiniGameAmountOfSpinsWhenCounterHides)
			{
				_spinsCounterComponent.SetSpinsCount(SpinsLeft - 1);
			}
			else
			{
				_spinsCounterComponent.HideSpinsCount();
			}
		}

		/// <summary>
		/// The previous angle is captured before UpdateWheelAngle overwrites it, so the
		/// interpolation runs from the old angle to the new one over MiniGameWheelLoopDurationMs.
		/// </summary>
		private async void OnSetWinSectorRequired()
		{
			var previousAngle = _wheelAngle;
			UpdateWheelSectorIndex();
			UpdateWheelAngle();

			//@formatter:off
			var action = new InterpolateIntervalAction<float>()
				.WithParameters(_config.MiniGameWheelLoopDurationMs, previousAngle, _wheelAngle, MathHelper.LinearFloatInterpolationDelegate)
				.WithAction(x => _wheelComponent.SetWheelAngle(x));
			//@formatter:on

			await ActionUtils.StartActionAsync(action, _framePulse, StopToken);
		}

		/// <summary>
		/// The task is stored rather than awaited so that ShowFillWheelAnimationAsync can wait for
		/// it together with the sector fill.
		/// </summary>
		private void OnShowButtonRequired()
		{
			_showButtonTask = _wheelComponent.ButtonWithTimerComponent.ShowButtonAsync();
		}

		/// <summary>
		/// The button event is listened to only during the fill animation. Except on the last spin,
		/// the counter returns to its default state, and the method finishes once the button and
		/// sector fill tasks are also done.
		/// </summary>
		private async Task ShowFillWheelAnimationAsync()
		{
			using (SubscribeOnShowButton())
			{
				await _spinsCounterComponent.ShowFillWheelAnimationAsync(IsLastSpin);

				if (IsControllerDead)
				{
					return;
				}

				if (!IsLastSpin)
				{
					_spinsCounterComponent.SetDefault();
				}

				await Task.WhenAll(_showButtonTask, _fillWheelTask);
			}
		}

		/// <summary>
		/// The first spin reacts to the real spin button event and later spins to the stub button
		/// event. Disposing the returned object detaches the handler.
		/// </summary>
		private IDisposable SubscribeOnShowButton()
		{
			if (IsFirstSpin)
			{
				_spinsCounterComponent.ShowSpinButtonRequired += OnShowButtonRequired;
				return new DisposableSource(() => { _spinsCounterComponent.ShowSpinButtonRequired -= OnShowButtonRequired; });
			}

			_spinsCounterComponent.ShowStubButtonRequired += OnShowButtonRequired;
			return new DisposableSource(() => { _spinsCounterComponent.ShowStubButtonRequired -= OnShowButtonRequired; });
		}

		/// <summary>
		/// The cancellation source is created first so that a spin click can cancel it. A click
		/// before the tooltip appears hides it at once, and otherwise it stays for
		/// TooltipDurationMs unless cancelled or stopped. The finally block nulls the field, so
		/// later clicks find nothing to cancel.
		/// </summary>
		private async void ShowTooltip()
		{
			try
			{
				_showTooltipTokenSource = new System.Threading.CancellationTokenSource();
				await _thanksgivingCommunicationService.SendMiniGameTooltipImpressionAsync(StopToken);

				if (IsControllerDead)
				{
					return;
				}

				await _wheelComponent.ShowTooltipAsync();

				if (IsControllerDead)
				{
					return;
				}

				if (_showTooltipTokenSource.IsCancellationRequested)
				{
					await _wheelComponent.HideTooltipAsync();
					return;
				}
				using (var tokenSource = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(StopToken, _showTooltipTokenSource.Token))
				{
					await MonosyneTimer.WaitSafeAsync(_wheelModel.TooltipDurationMs, _framePulse, tokenSource.Token);
				}

				if (IsControllerDead)
				{
					return;
				}
				await _wheelComponent.HideTooltipAsync();
			}
			finally
			{
				_showTooltipTokenSource.Dispose();
				_showTooltipTokenSource = null;
			}
		}

		/// <summary>
		/// Builds a pick manager for exactly one pick on the spin button, using the model's time
		/// limit. The handler is attached and the timer sound started before waiting, and the
		/// handler is detached once the wait ends.
		/// </summary>
		private async Task WaitSpinsAsync()
		{
			var pickManager = _oneItemPickManagerFactory.Create(1, _wheelComponent.ButtonWithTimerComponent.Button, _wheelComponent.ButtonWithTimerComponent, _wheelModel.SpinTimeLimitMs, _framePulse);
			pickManager.PickedAsync.Fired += OnSpinButtonClickedAsync;
			_wheelComponent.ButtonWithTimerComponent.EnableButton();
			_soundPlayer.PlaySound("sound_timer", allowsMultiply: true, restart: false, quite: false);
			await pickManager.WaitPicksAsync(StopToken);
			pickManager.PickedAsync.Fired -= OnSpinButtonClickedAsync;
		}

		/// <summary>
		/// _wheelSectorIndex was set by OnSetWinSectorRequired during the rotation just finished,
		/// so this plays on the landed sector.
		/// </summary>
		private Task ShowFeedCharacterAnimationAsync()
		{
			var winSector = _wheelComponent.Sectors[_wheelSectorIndex];
			return Task.WhenAll(winSector.ShowWinSectorAnimationAsync(), _wheelComponent.FlyingCornsView.ShowFlyCornsAnimationAsync());
		}

		/// <summary>
		/// Maps the picked id to its model index and shifts it by the current offset into a view
		/// index. For example, model index 2 with offset 5 on 8 sectors gives 7.
		/// </summary>
		private void UpdateWheelSectorIndex()
		{
			var sectorId = _wheelModel.PickedSectors[_madeSpinsCount];
			_wheelSectorIndex = ThanksgivingUtils.GetIncrementedSectorIndex(_wheelModel.Sectors.IndexOf(x => x.Id == sectorId), _wheelSectorsOffset, _sectorsTotalCount);
		}

		/// <summary>
		/// The target angle is (count − index) × sector angle. It is raised by full circles until
		/// it is not below the current angle, so the wheel only turns forward. For example, index 7
		/// of 8 at 45 degrees gives 45, which is then raised past a current angle of 400.
		/// </summary>
		private void UpdateWheelAngle()
		{
			var sectorIndicatorNextAngle = (_sectorsTotalCount - _wheelSectorIndex) * _sectorAngleDegrees;

			while (sectorIndicatorNextAngle < _wheelAngle)
			{
				sectorIndicatorNextAngle += ThanksgivingUtils.FullCircleDegrees;
			}

			_wheelAngle = sectorIndicatorNextAngle;
		}

		/// <summary>
		/// Takes a random entry of MiniGameWheelMaxValueSectorsIds, shifts it by the last winning
		/// view index (0 before the first spin), then steps back by the max-value model index. That
		/// way the max-value sector lands on that position.
		/// </summary>
		private void UpdateWheelSectorsOffset()
		{
			var randomSectorIndex = ThanksgivingUtils.GetIncrementedSectorIndex(_config.MiniGameWheelMaxValueSectorsIds[_random.Next(_config.MiniGameWheelMaxValueSectorsIds.Length)], _wheelSectorIndex, _sectorsTotalCount);
			_wheelSectorsOffset = ThanksgivingUtils.GetDecrementedSectorIndex(randomSectorIndex, _maxValueSectorModelIndex, _sectorsTotalCount);
		}

		/// <summary>
		/// Every sector except the last winner gets a true flag, and the button hides in parallel
		/// with the reset.
		/// </summary>
		private Task ResetSectorsValuesAsync()
		{
			var winSector = _wheelComponent.Sectors[_wheelSectorIndex];
			var resetPrizesAnimation = Task.WhenAll(_wheelComponent.Sectors.Select(x => x.ShowResetSectorAnimationAsync(x != winSector)));
			return Task.WhenAll(_wheelComponent.ButtonWithTimerComponent.HideButtonAsync(), resetPrizesAnimation);
		}

		#region Nested types: Parameters

		/// <summary>
		/// Bundles the view, model, config and frame pulse that the controller reads once in its
		/// constructor.
		/// </summary>
		public class Parameters
		{
			public readonly IThanksgivingMiniGameContentView MiniGameContentView;
			public readonly ThanksgivingWheelModel WheelModel;
			public readonly ThanksgivingConfig Config;
			public readonly IFramePulse FramePulse;

			public Parameters(IThanksgivingMiniGameContentView miniGameContentView, ThanksgivingWheelModel wheelModel, ThanksgivingConfig config, IFramePulse framePulse)
			{
				MiniGameContentView = miniGameContentView;
				WheelModel = wheelModel;
				Config = config;
				FramePulse = framePulse;
			}
		}

		#endregion
	}
}
