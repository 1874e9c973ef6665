/*
 * Round-summary state, with order 9, that plays the dice progress animation. On entering, it
 * creates one flying dice view per displayed roll and fetches the dice summary view. It then fills
 * that view with the items, the starting bar values, the rolls and an optional booster bar. After
 * that it chains these steps: show the frame, show the view, animate the bar, wait, hide.
 * Cancellation at any step finishes the state, and any flying views already created are disposed.
 */
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomModules.Dice.Common;
using BB.Bingo.RoomModules.Dice.RoundSummary.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using BB.UnitOfWork;
using Core.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.Dice.Common;
using Core;

namespace BB.Bingo.RoomModules.Dice.RoundSummary
{
	internal class DiceProgressState : RoundSummaryState<IRoundSummaryFrameStateView>
	{
		private readonly DiceProgressStateParameters _parameters;
		private readonly IModsSummaryViewFactory _modsSummaryViewFactory;
		private readonly IDiceViewsFactory _diceViewsFactory;

		private IDiceSummaryView _modView;

		public DiceProgressState(
			DiceProgressStateParameters parameters,
			IUiFactory uiFactory,
			IDiceViewsFactory diceViewsFactory,
			IRoundSummaryCollectItemsHandler[] itemsHandlers,
			IModsSummaryViewFactory modsSummaryViewFactory) : base(
			parameters,
			uiFactory,
			itemsHandlers)
		{
			_parameters = parameters;
			_diceViewsFactory = diceViewsFactory;
			_modsSummaryViewFactory = modsSummaryViewFactory;
		}

		public override int Order => 9;

		protected override async Task OnEnteringAsync()
		{
			await base.OnEnteringAsync();

			if (CancellationToken.IsCancellationRequested)
			{
				DoFinish();
				return;
			}

			// The booster expiry decides whether the flying views are boosted, whether a booster
			// bar is shown, and whether booster indication plays.
			var isBoosterActive = _parameters.BoostExpiration.HasValue;

			var createFlyingViewsOperation = await CreateFlyingViewsAsync(isBoosterActive);

			if (createFlyingViewsOperation.IsCancelled)
			{
				DoFinish();
				return;
			}

			var modViewOperation =
				await _modsSummaryViewFactory.GetSummaryViewAsync<IDiceSummaryView>(
					BingoModifiers.DiceNormal, CancellationToken);

			if (modViewOperation.IsCancelled)
			{
				// These views were never handed to the summary view, so they are disposed here.
				createFlyingViewsOperation.Result.ForEach(v => v.Dispose());
				DoFinish();
				return;
			}

			var progressModel = _parameters.Progress;
			_modView = modViewOperation.Result;
			_modView.SetDiceFlyingViews(createFlyingViewsOperation.Result);
			_modView.SetStartItems(_parameters.ItemsProgress, _parameters.Progress.TotalCollectedRolls);
			_modView.Init(progressModel.ValueBeforeRound, progressModel.MaxValue, progressModel.Rolls);
			 if (isBoosterActive) {
				 _modView.SetBoosterBar(_parameters.BoostExpiration.Value);
			 }

			StateView.SetView(_modView);

			await new Flow(CancellationToken, nameof(DiceProgressState) + " Flow").WithTask(() => StateView.ShowAsync())
				.WithTask(() => _modView.ShowAsync(_parameters.ItemsProgress.Items.Count))
				.WithTask(() => IncreaseProgressAsync(createFlyingViewsOperation.Result, isBoosterActive))
				.WithTask(() => MonosyneTimer.WaitSafeAsync(_parameters.Config.DelayBeforeHidingMs,
						FramePulse,
						CancellationToken))
				.WithTask(() => _modView.HideAsync()).Run();

			DoExit();
		}

		protected override async Task OnExitingAsync()
		{
			// The frame is hidden first. The base exit logic is skipped when the state was
			// cancelled.
			await StateView.HideAsync();

			if (CancellationToken.IsCancellationRequested)
			{
				return;
			}

			await base.OnExitingAsync();
		}

		private async Task IncreaseProgressAsync(IDiceFlyingView[] flyingDiceViews, bool isBoosterActive)
		{
			var progressModel = _parameters.Progress;
			var progressBar = _modView.ProgressBar;

			var flow = new Flow(CancellationToken, "Collect dice rolls");

			// A bar that filled during the round must first run to MaxValue, launch the dice and
			// reset before it moves to its final value.
			var didBarFullCharge = progressModel.CollectedRollsToDisplay > 0;

			if (didBarFullCharge)
			{
				flow.WithTask(() => _modView.ShowBoosterIndicationAsync(), isBoosterActive)
					.WithTask(() => MoveBarAsync(progressModel.MaxValue, CountFillingTime(progressModel.MaxValue - (int) progressBar.Numeric.Value)))
					.WithAction(() => ShowDicesFlyAnimation(flyingDiceViews), FramePulse, CancellationToken)
					.WithVoid(() => progressBar.Numeric.Value = 0);
			}

			// After the reset to 0, the bar value read here is 0. So moving to Value 40 takes 800
			// ms with the numbers above.
			await flow.WithTask(() => MoveBarAsync(progressModel.Value, CountFillingTime(progressModel.Value - (int) progressBar.Numeric.Value)))
				.WithTask(() => _modView.HideBoosterIndicationAsync(), isBoosterActive && didBarFullCharge)
				.Run();
		}

		private Task MoveBarAsync(int to, int duration)
		{
			return ActionUtils.StartActionAsync(new AnimateProgressBarValueAction(
					_modView.ProgressBar,
					to,
					duration,
					MathHelper.LinearFloatInterpolationDelegate), FramePulse,
				CancellationToken);
		}

		private int CountFillingTime(int value)
		{
			// Scales the fill time linearly with distance. Multiplying before dividing keeps
			// integer precision. MaxValue must be non-zero, because integer division by zero
			// throws.
			return value * _parameters.Config.EmptyBarFillsInMs / _parameters.Progress.MaxValue;
		}

		private Task<OperationResult<IDiceFlyingView[]>> CreateFlyingViewsAsync(bool isBoostActive)
		{
			// With no rolls to display, the factory is never called. ShowDicesFlyAnimation, which
			// calls First(), only runs when this count is above zero.
			if (_parameters.Progress.CollectedRollsToDisplay == 0)
			{
				return Task.FromResult(
					new OperationResult<IDiceFlyingView[]>(new IDiceFlyingView[] { }));
			}
			
			var factoryFuncs = new List<System.Func<Task<IOperationResult<IDiceFlyingView>>>>();
			
			for (var i = 0; i < _parameters.Progress.CollectedRollsToDisplay; i++)
			{
				factoryFuncs.Add(() =>
					_diceViewsFactory.CreateDiceFlyingViewAsync(isBoostActive, CancellationToken));
			}

			return TransactionsFacade.CreateAllOrDisposeAsync(CancellationToken, factoryFuncs.ToArray());
		}

		private AbstractAction ShowDicesFlyAnimation(IDiceFlyingView[] flyingDiceViews)
		{
			// The first view's fly duration sets when the rolls counter and the dice count start.
			var flyDuration = flyingDiceViews.First().FlyDurationMs;

			var actions = new List<AbstractAction>();

			// Dice are staggered. With three dice and a 150 ms delay, they start at 0, 150 and 300
			// ms.
			var delay = 0;
			foreach (var flyView in flyingDiceViews)
			{
				 actions.Add(new Sequence(
					 new EmptyIntervalAction(delay),
					 flyView.GetFlyAction()));
				
				delay += _parameters.Config.DelayBetweenDiceFlyingMs;
			}

			// When the first die lands, the button is pushed and the rolls label counts up. For
			// example, with Rolls 5 and TotalCollectedRolls 3, it goes from 5 to 8 over
			// IncreaseDurationMs.
			actions.Add(new Sequence(new EmptyIntervalAction(flyDuration),
				new Parallel(_modView.GetPushButtonAction(),
					new AnimateTextLabelIntValueAction(_modView.RollsCountTextNode,
						_parameters.Progress.Rolls,
						_parameters.Progress.Rolls+_parameters.Progress.TotalCollectedRolls,
						_parameters.Config.IncreaseDurationMs,
						MathHelper.LinearIntInterpolationDelegate))));
			
			actions.Add(new Sequence(new EmptyIntervalAction(flyDuration),
				_modView.GetDiceCountAction()));
			
			// All branches run together, so the total time equals the longest branch.
			return new Parallel(actions);
		}
	}
}
