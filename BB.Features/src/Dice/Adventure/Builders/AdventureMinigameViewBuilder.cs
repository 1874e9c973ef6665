/*
 * Assembles the adventure minigame popup from five separately built parts: the popup view, board,
 * meeple, dashboard and goal view, created together through TransactionsFacade. BuildAsync then
 * wires the parts into the popup. It also starts the timer and sets the points meter, booster bar,
 * roll count and goal progress from the shared minigame context. CreateMinigameViewAsync prepares
 * the popup itself by running the out-of-dice tooltip setup and then the side-missions setup. It
 * disposes the popup if the tooltip setup fails or the token is cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Common.Builders;
using BB.Features.Dice.Common.Commands;
using BB.Features.Dice.Common.Factories;
using BB.Logging;
using BB.UnitOfWork;
using BB.Features.Dice.Adventure.Data;
using BB.Features.Dice.Adventure.Factories;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Common.Views;
using BB.Features.Rewards.Command;
using BB.MonosyneExt;
using Core;
using XLog;

namespace BB.Features.Dice.Adventure.Builders
{
    internal class AdventureMinigameViewBuilder : IAdventureMinigameViewBuilder
    {
        private static readonly Logger Log =
            LogManager.Default.GetLogger(nameof(AdventureMinigameViewBuilder), LogCategory.Bingo);

        private readonly IBoardViewBuilder _adventureBoardViewBuilder;
        private readonly IAdventureViewsFactory _adventureViewsFactory;
        private readonly IDiceMinigameViewsFactory _minigameViewsFactory;
        private readonly IAdventureDashboardViewBuilder _adventureDashboardViewBuilder;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly ISetupOutOfDiceTooltipCommand _setupOutOfDiceTooltipCommand;
        private readonly ISetupSideMissionsCommand _setupSideMissionsCommand;
        private readonly IAdventureMinigameContext _context;

        public AdventureMinigameViewBuilder
            (ISetupOutOfDiceTooltipCommand setupOutOfDiceTooltipCommand,
             IAdventureMinigameContext context,
             IBoardViewBuilder adventureBoardViewBuilder,
             IAdventureViewsFactory adventureViewsFactory,
             IDiceMinigameViewsFactory minigameViewsFactory,
             IAdventureDashboardViewBuilder adventureDashboardViewBuilder,
             ISetupRewardsComponentCommand setupRewardsComponentCommand,
             ISetupSideMissionsCommand setupSideMissionsCommand)
        {
            _setupOutOfDiceTooltipCommand = setupOutOfDiceTooltipCommand;
            _context = context;
            _adventureBoardViewBuilder = adventureBoardViewBuilder;
            _adventureViewsFactory = adventureViewsFactory;
            _minigameViewsFactory = minigameViewsFactory;
            _adventureDashboardViewBuilder = adventureDashboardViewBuilder;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _setupSideMissionsCommand = setupSideMissionsCommand;
        }
        
        /// <summary>
        /// All five parts are created through one facade call. The tuple below is deconstructed in
        /// the same order as the lambdas passed here. The goal view is created for the context's
        /// current mission index.
        /// </summary>
        public async Task<IOperationResult<IAdventureMinigameView>> BuildAsync(CancellationToken token)
        {
            var operation = await TransactionsFacade.CreateAllOrDisposeAsync(
                                () => CreateMinigameViewAsync(token),
                                () => _adventureBoardViewBuilder.BuildAsync(false, token),
                                () => _minigameViewsFactory.CreateMeepleViewAsync(_context.ThemeName, token),
                                () => _adventureDashboardViewBuilder.BuildAsync(token),
                                () => 
                                    _adventureViewsFactory.CreateGoalViewAsync(_context.ThemeName,
                                                                               _context.CurrentMissionIndex, token),
                                token);
            // An IsCancelled result is logged and returned as an empty result. This branch
            // disposes nothing itself.
            if (operation.IsCancelled)
            {
                Log.Error("Failed to create dice minigame views");
                return new OperationResult<IAdventureMinigameView>();
            }
            var (minigameView, boardView, meepleView, dashboardView, goalView) = operation.Result;
            // The token can be cancelled after every part was created. In that case all five views
            // are disposed here before the empty result is returned.
            if (token.IsCancellationRequested)
            {
                minigameView.Dispose();
                boardView.Dispose();
                meepleView.Dispose();
                dashboardView.Dispose();
                goalView.Dispose();
                return new OperationResult<IAdventureMinigameView>();
            }
            // Parts are attached only after the cancellation check has passed, so wiring happens
            // only on the path that returns the popup.
            minigameView.Board = boardView;
            minigameView.Meeple = meepleView;
            minigameView.Dashboard = dashboardView;
            // The timer counts toward the context's ExpirationDate. The points meter shows
            // CurrentPoints out of MaxPoints.
            minigameView.Timer.StartTimer(_context.ExpirationDate);
            minigameView.PointsMeter.SetProgress(_context.CurrentPoints, _context.MaxPoints);
            minigameView.PointsMeter.SetBoosterBar(_context.ShowBoosterPromoIndication, 
                                                   _context.DoubleDiceBoosterExpiration);
            minigameView.RollButton.SetRollsCount(_context.RollsCount.ToCommaSeparatedString(), false);
            minigameView.Goal = goalView;
            // Goal progress comes from the context's progress bar Min, Max and Current values. It
            // is set after the goal view has been attached to the popup.
            goalView.SetProgress(_context.ProgressBar.Min, _context.ProgressBar.Max, _context.ProgressBar.Current);
            return new OperationResult<IAdventureMinigameView>(minigameView);
        }
        
        /// <summary>
        /// Creates the popup and then runs its two setup commands in order. After creation and
        /// after each setup step the popup is disposed and an empty result is returned if that step
        /// failed or was cancelled.
        /// </summary>
        private async Task<IOperationResult<IAdventureMinigameView>> CreateMinigameViewAsync(CancellationToken token)
        {
            var createViewOperation = 
                await _minigameViewsFactory.CreateMinigamePopupViewAsync<IAdventureMinigameView>
                    (_context.ThemeName, token);
            // A cancelled creation returns an empty result. No view exists yet, so there is
            // nothing to dispose.
            if (createViewOperation.IsCancelled)
            {
                return new OperationResult<IAdventureMinigameView>();
            }

            IAdventureMinigameView minigameView = createViewOperation.Result;
            if (token.IsCancellationRequested)
            {
                minigameView.Dispose();
                return new OperationResult<IAdventureMinigameView>();
            }

            // A false result from the tooltip setup counts as failure. The popup is disposed, and
            // side missions are never set up.
            if (!await _setupOutOfDiceTooltipCommand.SetupAsync(minigameView, token))
            {
                minigameView.Dispose();
                return new OperationResult<IAdventureMinigameView>();
            }
            
            // Side missions are configured on the popup's SideMissions part. If the token is
            // cancelled by the end of this step, the popup is disposed.
            await _setupSideMissionsCommand.ExecuteAsync(minigameView.SideMissions, token);
            if (token.IsCancellationRequested)
            {
                minigameView.Dispose();
                return new OperationResult<IAdventureMinigameView>();
            }

            // The original creation result is returned as is. It carries the same popup instance
            // that was configured above.
            return createViewOperation;
        }
    }
}
