/*
 * Builds the adventure dashboard: a themed dashboard view plus one mission view per mission in the
 * context, each with a goal icon and a rewards component. BuildAsync creates the dashboard and the
 * mission set together through TransactionsFacade. The mission set is itself built from deferred
 * per-mission factories handed to the same facade. The last mission gets its own view type with an
 * extra event-rewards component, while the others are typed Start or Middle by their index. Every
 * cancelled step yields an empty OperationResult, and a mission view that already exists is
 * disposed when the token is cancelled after its creation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Adventure.Data;
using BB.Features.Dice.Adventure.Factories;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Adventure.Views.Dashboard;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.Logging;
using BB.UnitOfWork;
using BB.Features.Utils;
using Core;
using XLog;

namespace BB.Features.Dice.Adventure.Builders
{
    internal class AdventureDashboardViewBuilder : IAdventureDashboardViewBuilder
    {
        private static readonly Logger Log =
            LogManager.Default.GetLogger(nameof(AdventureDashboardViewBuilder), LogCategory.Bingo);

        private readonly IAdventureMinigameContext _context;
        private readonly IAdventureViewsFactory _adventureViewsFactory;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public AdventureDashboardViewBuilder(IAdventureMinigameContext context,
                                             IAdventureViewsFactory adventureViewsFactory,
                                             ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _context = context;
            _adventureViewsFactory = adventureViewsFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        public async Task<IOperationResult<IAdventureDashboardView>> BuildAsync(CancellationToken token)
        {
            var operation = await TransactionsFacade.CreateAllOrDisposeAsync(
                                () => _adventureViewsFactory.CreateDashboardViewAsync(_context.ThemeName, token),
                                () => CreateDashboardMissionsViewsAsync(token),
                                token);
            // An IsCancelled result is logged as an error and turned into an empty result. This
            // branch disposes nothing itself.
            if (operation.IsCancelled)
            {
                Log.Error("Failed to create adventure dashboard view");
                return new OperationResult<IAdventureDashboardView>();
            }
            var (dashboardView, missions) = operation.Result;
            // Mission views reach the dashboard only after both the dashboard and the whole
            // mission set were created.
            dashboardView.SetMissions(missions.Views.ToArray());
            return new OperationResult<IAdventureDashboardView>(dashboardView);
        }
        
        /// <summary>
        /// Each mission's view creation is wrapped in a Func, so no creation runs until the facade
        /// invokes it. The list is presized to the mission count.
        /// </summary>
        private async Task<IOperationResult<ViewsSet<IAdventureDashboardMissionView>>> CreateDashboardMissionsViewsAsync(CancellationToken token)
        {
            var missionTasks = new List<Func<Task<IOperationResult<IAdventureDashboardMissionView>>>>
                (_context.Missions.Count);

            // At least one mission is required, because Enumerable.Last throws
            // InvalidOperationException on an empty sequence. The last mission is found by its
            // position in the list but is matched below by its Index value.
            var lastMissionIndex = _context.Missions.Last().Index;
            // Each lambda captures this iteration's mission. C# foreach gives a fresh variable per
            // iteration, so each deferred call sees its own index, state and rewards.
            foreach (MissionModelWrapper mission in _context.Missions)
            {
                // Example: indices 0, 1, 2 give Start, Middle, End. A single mission with index 0
                // is also the last one, so it gets End, because this check runs before the index-0
                // test.
                if (mission.Index == lastMissionIndex)
                {
                    missionTasks.Add(() => CreateAndConfigureLastMissionViewAsync
                        (mission.Index, 
                         mission.State, 
                         mission.DashboardRewards, 
                         _context.EventRewards, 
                         AdventureDashboardMissionViewType.End, 
                         token));
                }
                else
                {
                    AdventureDashboardMissionViewType missionType = (mission.Index == 0) 
                                                                        ? AdventureDashboardMissionViewType.Start
                                                                        : AdventureDashboardMissionViewType.Middle;
                    missionTasks.Add(() => CreateAndConfigureMissionViewAsync
                        (mission.Index, mission.State, mission.DashboardRewards, missionType, token));
                }
            }   
                     
            // A cancelled group returns an empty result. Otherwise the resulting array becomes the
            // ViewsSet that BuildAsync hands to the dashboard.
            IOperationResult<IAdventureDashboardMissionView[]> operation = 
                await TransactionsFacade.CreateAllOrDisposeAsync(
                    token, 
                    missionTasks.ToArray());
            
            if (operation.IsCancelled)
            {
                return new OperationResult<ViewsSet<IAdventureDashboardMissionView>>();
            }
         
            return new OperationResult<ViewsSet<IAdventureDashboardMissionView>>(
                new ViewsSet<IAdventureDashboardMissionView>(operation.Result));
        }

        /// <summary>
        /// Creates a Start or Middle mission view and its goal icon together, then fills in state,
        /// instructions, goal and rewards through SetupMissionAsync.
        /// </summary>
        private async Task<IOperationResult<IAdventureDashboardMissionView>> CreateAndConfigureMissionViewAsync
            (int missionIndex, 
             MissionState state, 
             IReadOnlyList<RewardModel> rewards, 
             AdventureDashboardMissionViewType missionViewType, 
             CancellationToken token)
        {
            var operation = await TransactionsFacade.CreateAllOrDisposeAsync(
                                () =>
                                    _adventureViewsFactory.CreateDashboardMissionViewAsync
                                        (_context.ThemeName, missionViewType, token),
                                () => 
                                    _adventureViewsFactory.CreateDashboardGoalIconViewAsync(_context.ThemeName, token),
                                token);
            if (operation.IsCancelled)
            {
                return new OperationResult<IAdventureDashboardMissionView>();
            }
            var (missionView, goalView) = operation.Result;
            await SetupMissionAsync(missionView, goalView, missionIndex, state, rewards, token);
            // By now goalView is attached as the mission's GoalIcon. Only missionView is disposed
            // here before the empty result is returned.
            if (token.IsCancellationRequested)
            {
                missionView.Dispose();
                return new OperationResult<IAdventureDashboardMissionView>();
            }
            return new OperationResult<IAdventureDashboardMissionView>(missionView);
        }
        
        /// <summary>
        /// Follows the same steps as CreateAndConfigureMissionViewAsync but creates the
        /// last-mission view. That view also carries an EventRewardsComponent, which is filled from
        /// the context's event rewards.
        /// </summary>
        private async Task<IOperationResult<IAdventureDashboardMissionView>> CreateAndConfigureLastMissionViewAsync
            (int missionIndex, 
             MissionState state, 
             IReadOnlyList<RewardModel> rewards, 
             IReadOnlyList<RewardModel> eventRewards, 
             AdventureDashboardMissionViewType missionViewType, 
             CancellationToken token)
        {
            var operation = await TransactionsFacade.CreateAllOrDisposeAsync(
                                () =>
                                    _adventureViewsFactory.CreateDashboardLastMissionViewAsync
                                        (_context.ThemeName, missionViewType, token),
                                () => 
                                    _adventureViewsFactory.CreateDashboardGoalIconViewAsync(_context.ThemeName, token),
                                token);
            if (operation.IsCancelled)
            {
                return new OperationResult<IAdventureDashboardMissionView>();
            }
            var (missionView, goalView) = operation.Result;
            
            await SetupMissionAsync(missionView, goalView, missionIndex, state, rewards, token);
            if (token.IsCancellationRequested)
            {
                missionView.Dispose();
                return new OperationResult<IAdventureDashboardMissionView>();
            }
            
            // Event rewards are set up only after the regular mission setup has run uncancelled.
            // The token is checked again afterwards, so a partly configured view is disposed.
            await _setupRewardsComponentCommand.ExecuteAsync(missionView.EventRewardsComponent, eventRewards, token);
            if (token.IsCancellationRequested)
            {
                missionView.Dispose();
                return new OperationResult<IAdventureDashboardMissionView>();
            }

            // The last-mission view is returned through the same mission-view result type, so it
            // joins the other missions in the one set.
            return new OperationResult<IAdventureDashboardLastMissionView>(missionView);
        }

        /// <summary>
        /// Applies state and instructions synchronously and attaches goalView before configuring it
        /// through the GoalIcon property. It returns the rewards setup task without awaiting it, so
        /// the caller's await also covers reward setup and its cancellation check runs after
        /// rewards are done.
        /// </summary>
        private Task SetupMissionAsync
            (IAdventureDashboardMissionView missionView,
             IAdventureDashboardGoalIconView goalView,
             int missionIndex, 
             MissionState state, 
             IReadOnlyList<RewardModel> rewards, 
             CancellationToken token)
        {
            missionView.SetState(state);
            missionView.SetInstructions(missionIndex);
            missionView.GoalIcon = goalView;
            missionView.GoalIcon.SetGoalId(missionIndex);
            missionView.GoalIcon.SetState(missionIndex, state);
            return _setupRewardsComponentCommand.ExecuteAsync(missionView.RewardsComponent, rewards, token);
        }
    }
}
