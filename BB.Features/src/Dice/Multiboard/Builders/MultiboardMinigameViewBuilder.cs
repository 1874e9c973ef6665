/*
 * Builds the multiboard minigame popup from three views created together: the minigame view, the
 * board view and the meeple view. The board and meeple views are then attached to the minigame
 * view, and its timer, points meter and roll button are filled from the shared
 * IMultiboardMinigameContext. Creating the minigame view also sets up its out-of-dice tooltip,
 * side missions and dashboard. Each failed step or cancellation disposes the views this builder
 * already holds and returns a default-constructed OperationResult, so callers get no view to clean
 * up.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Common.Builders;
using BB.Features.Dice.Common.Commands;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Components.Tiles;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Dice.Multiboard.Data;
using BB.Features.Dice.Multiboard.Views;
using BB.Features.Rewards.Command;
using BB.Logging;
using BB.MonosyneExt;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.Utils;
using XLog;

namespace BB.Features.Dice.Multiboard.Builders
{
    internal class MultiboardMinigameViewBuilder : IMultiboardMinigameViewBuilder
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("MultiboardMinigameViewBuilder", LogCategory.Bingo);

        private readonly IBoardViewBuilder _boardViewBuilder;
        private readonly IDiceMinigameViewsFactory _minigameViewsFactory;
        private readonly ISetupOutOfDiceTooltipCommand _setupOutOfDiceTooltipCommand;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly ISetupSideMissionsCommand _setupSideMissionsCommand;
        private readonly IMultiboardMinigameContext _context;

        public MultiboardMinigameViewBuilder(
            ISetupOutOfDiceTooltipCommand setupOutOfDiceTooltipCommand,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            ISetupSideMissionsCommand setupSideMissionsCommand,
            IMultiboardMinigameContext context,
            IBoardViewBuilder boardViewBuilder,
            IDiceMinigameViewsFactory minigameViewsFactory)
        {
            _setupOutOfDiceTooltipCommand = setupOutOfDiceTooltipCommand;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _setupSideMissionsCommand = setupSideMissionsCommand;
            _context = context;
            _boardViewBuilder = boardViewBuilder;
            _minigameViewsFactory = minigameViewsFactory;
        }

        public async Task<IOperationResult<IMultiboardMinigameView>> BuildAsync(CancellationToken token)
        {
            // The three creations go to CreateAllOrDisposeAsync as one group. Its Result is
            // deconstructed below in the same order as these lambdas: minigame, board, meeple.
            var createViewsOperation = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreateMinigameViewAsync(token),
                () => _boardViewBuilder.BuildAsync(false, token),
                () => _minigameViewsFactory.CreateMeepleViewAsync(_context.ThemeName, token),
                token);

            // This is the only failure branch for the group. It is logged as an error, and no view
            // is returned.
            if (createViewsOperation.IsCancelled)
            {
                Log.Error("Failed to create dice minigame views");
                return new OperationResult<IMultiboardMinigameView>();
            }
            
            var (minigameView, boardView, meepleView) = createViewsOperation.Result;

            // The token can be cancelled after all three views exist. This builder then holds all
            // three, so it disposes each one before returning.
            if (token.IsCancellationRequested)
            {
                minigameView.Dispose();
                boardView.Dispose();
                meepleView.Dispose();
                return new OperationResult<IMultiboardMinigameView>();
            }

            // The board and meeple are attached before the context values are applied, so the
            // returned view is complete.
            minigameView.Board = boardView;
            minigameView.Meeple = meepleView;
            minigameView.Timer.StartTimer(_context.ExpirationDate);
            minigameView.PointsMeter.SetProgress(_context.CurrentPoints, _context.MaxPoints);
            minigameView.PointsMeter.SetBoosterBar(_context.ShowBoosterPromoIndication, _context.DoubleDiceBoosterExpiration);
            // The rolls count is shown as text formatted by ToCommaSeparatedString, with false
            // passed as the second argument.
            minigameView.RollButton.SetRollsCount(_context.RollsCount.ToCommaSeparatedString(), false);

            return new OperationResult<IMultiboardMinigameView>(minigameView);
        }

        /// <summary>
        /// Each early exit after the factory succeeds disposes the new view, so a failed or
        /// cancelled build never leaks it. On success the factory's own result object is returned,
        /// so the caller gets the same view instance.
        /// </summary>
        private async Task<IOperationResult<IMultiboardMinigameView>> CreateMinigameViewAsync(CancellationToken token)
        {
            IOperationResult<IMultiboardMinigameView> createMinigameViewOperation =
                await _minigameViewsFactory.CreateMinigamePopupViewAsync<IMultiboardMinigameView>(_context.ThemeName, token);

            if (createMinigameViewOperation.IsCancelled)
            {
                return new OperationResult<IMultiboardMinigameView>();
            }
            
            if (token.IsCancellationRequested)
            {
                createMinigameViewOperation.Result.Dispose();
                return new OperationResult<IMultiboardMinigameView>();
            }
            
            IMultiboardMinigameView minigameView = createMinigameViewOperation.Result;
            
            // The setup returning false ends the build here, before side missions or dashboard
            // work begins.
            if (!await _setupOutOfDiceTooltipCommand.SetupAsync(minigameView, token))
            {
                minigameView.Dispose();
                return new OperationResult<IMultiboardMinigameView>();
            }

            // The outcome of the side-missions setup is not checked. Only cancellation is tested
            // after it.
            await _setupSideMissionsCommand.ExecuteAsync(minigameView.SideMissions, token);
            
            if (token.IsCancellationRequested)
            {
                minigameView.Dispose();
                return new OperationResult<IMultiboardMinigameView>();
            }
            
            // Fills the dashboard with the same context values that
            // MultiboardSetUpDashboardCommand uses. The round number is 1-based: index 0 of 5
            // missions shows 1 of 5. CurrentMissionIndex must be a valid index into Missions. The
            // event-rewards task is given !IsLastMission as its second argument.
            await new Flow(token, "Set up multiboard minigame view flow")

                .WithTask(() => _setupRewardsComponentCommand.ExecuteAsync(minigameView.Dashboard.RoundRewardsComponent, 
                        _context.Missions[_context.CurrentMissionIndex].DashboardRewards,
                        token))
                .WithVoid(() => minigameView.Dashboard.SetEventRewardsContainerState(_context.IsLastMission))
                .WithVoid(() => minigameView.Dashboard.SetRoundProgress(_context.CurrentMissionIndex + 1, _context.Missions.Count))
                .WithVoid(() => minigameView.Dashboard.SetLapsProgress(_context.CurrentLap, _context.TotalLaps))
                .WithVoid(() => minigameView.Dashboard.SetMissionProgress(_context.CurrentProgressBarValue, _context.MinProgressBarValue, _context.MaxProgressBarValue))
                .WithVoid(() => minigameView.Dashboard.SetHeader(_context.TotalLaps))
                .WithTask(() => _setupRewardsComponentCommand.ExecuteAsync(minigameView.Dashboard.EventRewardsComponent, 
                        _context.EventRewards,
                        token), 
                    !_context.IsLastMission)
                
                .Run();
            
            // Cancellation during the flow still disposes the view that was set up.
            if (token.IsCancellationRequested)
            {
                minigameView.Dispose();
                return new OperationResult<IMultiboardMinigameView>();
            }

            // Returns the factory's original result rather than a new one.
            return createMinigameViewOperation;
        }
    }
}
