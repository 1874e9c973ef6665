/*
 * Creates the complete snakes-and-ladders popup. The minigame view, its board and the meeple are
 * requested together through TransactionsFacade.CreateAllOrDisposeAsync. The board and meeple are
 * then attached, and the roll button, board scroll and points meter are filled from the shared
 * context. Creating the minigame view also sets up its out-of-dice tooltip and dashboard rewards.
 * Where that step fails or is cancelled, the view is disposed and a result without a view is
 * returned.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Common.Builders;
using BB.Features.Dice.Common.Commands;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.SnakesAndLadders.Data;
using BB.Features.Dice.SnakesAndLadders.Views;
using BB.Features.Rewards.Command;
using BB.Logging;
using BB.MonosyneExt;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.Utils;
using XLog;

namespace BB.Features.Dice.SnakesAndLadders.Builders
{
    internal class SnakesAndLaddersMinigameViewBuilder : ISnakesAndLaddersMinigameViewBuilder
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(SnakesAndLaddersMinigameViewBuilder), LogCategory.Bingo);

        private readonly IDiceMinigameViewsFactory _minigameViewsFactory;
        private readonly ISnakesAndLaddersMinigameContext _context;
        private readonly IBoardViewBuilder _boardViewBuilder;
        private readonly ISetupOutOfDiceTooltipCommand _setupOutOfDiceTooltipCommand;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public SnakesAndLaddersMinigameViewBuilder(IBoardViewBuilder boardViewBuilder,
            IDiceMinigameViewsFactory minigameViewsFactory,
            ISnakesAndLaddersMinigameContext context,
            ISetupOutOfDiceTooltipCommand setupOutOfDiceTooltipCommand,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _setupOutOfDiceTooltipCommand = setupOutOfDiceTooltipCommand;
            _boardViewBuilder = boardViewBuilder;
            _minigameViewsFactory = minigameViewsFactory;
            _context = context;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        /// <summary>
        /// The three views come from one combined call, and its result is checked only through
        /// IsCancelled. Linking and seeding from the context happen only after that check passes.
        /// </summary>
        public async Task<IOperationResult<ISnakesAndLaddersMinigameView>> BuildAsync(CancellationToken token)
        {
            IOperationResult<(ISnakesAndLaddersMinigameView minigameView, IBoardView boardView, IMeepleView meepleView)> createAllOperation =
                await TransactionsFacade.CreateAllOrDisposeAsync(
                    () => CreateMinigameViewAsync(token),
                    () => _boardViewBuilder.BuildAsync(false, token),
                    () => _minigameViewsFactory.CreateMeepleViewAsync(_context.ThemeName, token),
                    token);

            if (createAllOperation.IsCancelled)
            {
                Log.Error("Failed to create dice minigame views");
                return new OperationResult<ISnakesAndLaddersMinigameView>();
            }

            (ISnakesAndLaddersMinigameView minigameView, IBoardView boardView, IMeepleView meepleView) = createAllOperation.Result;
            // The cast throws if the context's UiConfig is not a SnakesAndLaddersUiConfig.
            minigameView.SetUpBoardScroll((SnakesAndLaddersUiConfig)_context.UiConfig);
            minigameView.RollButton.SetRollsCount(_context.RollsCount.ToCommaSeparatedString(), false);
            minigameView.Board = boardView;
            minigameView.Meeple = meepleView;
            minigameView.PointsMeter.SetProgress(_context.CurrentPoints, _context.MaxPoints);
            minigameView.PointsMeter.SetBoosterBar(_context.ShowBoosterPromoIndication, _context.DoubleDiceBoosterExpiration);
            return new OperationResult<ISnakesAndLaddersMinigameView>(minigameView);
        }

        /// <summary>
        /// Creates the popup, then sets up the tooltip, then the dashboard. Each failure after the
        /// popup exists disposes that view before returning a result without one.
        /// </summary>
        private async Task<IOperationResult<ISnakesAndLaddersMinigameView>> CreateMinigameViewAsync(CancellationToken token)
        {
            IOperationResult<ISnakesAndLaddersMinigameView> createMinigameViewOperation = await _minigameViewsFactory.CreateMinigamePopupViewAsync<ISnakesAndLaddersMinigameView>(_context.ThemeName, token);
            if (createMinigameViewOperation.IsCancelled)
            {
                return new OperationResult<ISnakesAndLaddersMinigameView>();
            }

            ISnakesAndLaddersMinigameView minigameView = createMinigameViewOperation.Result;
            if (!await _setupOutOfDiceTooltipCommand.SetupAsync(minigameView, token))
            {
                minigameView.Dispose();
                return new OperationResult<ISnakesAndLaddersMinigameView>();
            }

            // Flow runs its steps in the listed order: the current mission's round rewards, the
            // event rewards container state, the event rewards, then the round progress. The event
            // rewards step is given !_context.IsLastMission as its condition. Progress is shown
            // one-based, so index 2 of 5 missions displays as 3 of 5.
            await new Flow(token, "Set up snakes and ladder minigame view flow")
                .WithTask(() => _setupRewardsComponentCommand.ExecuteAsync(minigameView.Dashboard.RoundRewardsComponent, _context.Missions[_context.CurrentMissionIndex].DashboardRewards, token))
                .WithVoid(() => minigameView.Dashboard.SetEventRewardsContainerState(_context.IsLastMission))
                .WithTask(() => _setupRewardsComponentCommand.ExecuteAsync(minigameView.Dashboard.EventRewardsComponent, _context.EventRewards, token), !_context.IsLastMission)
                .WithVoid(() => minigameView.Dashboard.SetRoundProgress(_context.CurrentMissionIndex + 1, _context.Missions.Count)).Run();
            // The flow's outcome is not inspected. Cancellation is judged from the token
            // afterwards, and the view is disposed so that a cancelled build does not return it.
            if (token.IsCancellationRequested)
            {
                minigameView.Dispose();
                return new OperationResult<ISnakesAndLaddersMinigameView>();
            }

            // Returns the original factory result, which holds the same view instance now that it
            // is set up.
            return createMinigameViewOperation;
        }
    }
}
