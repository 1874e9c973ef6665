/*
 * Populates a PvP lobby view from an event model by running ordered steps through a Flow bound to
 * the caller's token. Milestone views are loaded as themed resources, each filled with its
 * milestone data and rewards, and then handed to the progress component together. Arena paytable
 * rewards are set per arena position, with winner and loser rewards set concurrently. The round
 * badge step is skipped while the event flow is being recompleted. The last steps fill the user
 * profile, start the timer and set the balance.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Commands;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Lobby.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards.Command;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Features.Pvp.Lobby
{
    /// <summary>
    /// Fills the lobby view from the event model as one cancellable flow.
    /// </summary>
    internal class PvpSetupLobbyViewCommand : IPvpSetupLobbyViewCommand
    {
        private readonly IPvpPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IPvpSetupUserProfileCommand _setupUserProfileCommand;
        /// <summary>
        /// Read when each milestone view is created, for the current event's theme name, which
        /// picks the resource path.
        /// </summary>
        private readonly IPvpDataContext _context;

        public PvpSetupLobbyViewCommand(
            IPvpPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IPvpSetupUserProfileCommand setupUserProfileCommand,
            IPvpDataContext context)
        {
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _setupUserProfileCommand = setupUserProfileCommand;
            _context = context;
        }

        /// <summary>
        /// recompleteEventFlow only affects the round badge step. The badge also needs the progress
        /// model to ask for it. The returned task is whatever Flow.Run produces for the whole
        /// chain.
        /// </summary>
        public Task ExecuteAsync(
            PvpEventModel model,
            IPvpLobbyView view,
            bool recompleteEventFlow,
            CancellationToken token)
        {
            // Steps run in this order: milestone views must exist before progress is set, and
            // arenas must be set before their paytable components can be looked up by index.
            return new Flow(token, nameof(PvpSetupLobbyViewCommand) + "Flow")
                .WithTask(() => CreateProgressMilestoneViewsAsync(model.Progress.Milestones, view, token))
                .WithVoid(() => view.ProgressComponent.SetProgress(model.Progress))
                .WithVoid(
                    () => view.ProgressComponent.ShowRoundBadge(model.Progress.RoundNumber),
                    condition: model.Progress.ShouldShowRoundBadge && !recompleteEventFlow)
                .WithVoid(() => view.SetArenas(model.Arenas))
                .WithTasks(() => model.Arenas
                    .Select((arena, index) => SetupArenaPaytableRewardsAsync(view, arena.Paytable, index, token))) 
                .WithVoid(() => _setupUserProfileCommand.Execute(model.User, view.UserProfile))
                .WithVoid(() => view.TimerComponent.StartTimer(model.EndDate))
                .WithVoid(() => view.BalanceComponent.SetBalance(model.Balance))
                .Run();
        }

        /// <summary>
        /// Creates every milestone view or disposes all of them; a partial set is never passed to
        /// the view.
        /// </summary>
        private async Task CreateProgressMilestoneViewsAsync(
            PvpProgressMilestoneModel[] milestones, 
            IPvpLobbyView lobbyView, 
            CancellationToken token)
        {
            // Each milestone yields its own creation flow. The same token goes to the facade and
            // to every creation, so one cancellation stops them all.
            var milestonesResult = await TransactionsFacade
                .CreateAllOrDisposeAsync<IPvpProgressMilestoneView>(
                    token,
                    milestones.Select(m => CreateProgressMilestoneViewAsync(m, token)).WrapTasksWithFunc());

            // A cancelled result has no views to hand over, so the method must not reach
            // SetMilestones.
            if (milestonesResult.IsCancelled)
            {
                // Turns a cancelled creation into a flow cancellation so the remaining setup steps
                // do not run.
                throw new FlowCanceledException("Operation is cancelled");
            }
            
            // Runs before the flow's SetProgress step, which relies on these milestone views being
            // present.
            lobbyView.ProgressComponent.SetMilestones(milestonesResult.Result);
        }

        /// <summary>
        /// Yields an operation result rather than throwing on cancellation. This lets the facade
        /// tell completed views from cancelled ones.
        /// </summary>
        private Task<IOperationResult<IPvpProgressMilestoneView>> CreateProgressMilestoneViewAsync(
            PvpProgressMilestoneModel milestone, 
            CancellationToken token)
        {
            // Loads the view with default download settings at the theme's path, then sets its
            // data, then awaits its rewards setup. Each later step works on the view produced by
            // the earlier one.
            return new ViewFactoryFlow<IPvpProgressMilestoneView>(
                    () => _createResourceCommand.ExecuteAsync<IPvpProgressMilestoneView>(
                        path: _pathResolver.ResolveProgressMilestoneViewPath(_context.Event.ThemeName), 
                        settings: DownloadSettings.Default, 
                        token: token)
                        .AsInterfaceAsync(),
                    token,
                    "Create progress milestone view")
                .WithVoid(view => view.SetData(milestone))
                .WithTask(view => _setupRewardsComponentCommand
                    .ExecuteAsync(
                        view.RewardsComponent, 
                        milestone.Rewards, 
                        token))
                .RunAsync();
        }

        /// <summary>
        /// index is the arena's position from Select in ExecuteAsync, so arena 0 fills paytable
        /// component 0, arena 1 fills component 1, and so on.
        /// </summary>
        private Task SetupArenaPaytableRewardsAsync(
            IPvpLobbyView view,
            PvpArenaPaytableModel paytable,
            int index,
            CancellationToken token)
        {
            // Arenas with no paytable component at that index are skipped silently.
            if (view.TryGetArenaPaytableComponent(index, out var arenaComponent))
            {
                // Winner and loser rewards load concurrently. The returned task ends when both
                // finish and faults if either one faults.
                return Task.WhenAll(
                    _setupRewardsComponentCommand.ExecuteAsync(arenaComponent.WinnerRewardsComponent, paytable.WinnerRewards, token),
                    _setupRewardsComponentCommand.ExecuteAsync(arenaComponent.LooserRewardsComponent, paytable.LooserRewards, token));
            }

            // Returning a completed task lets Flow's WithTasks wait on every arena the same way,
            // whether or not it has a component.
            return Task.CompletedTask;
        }
    }
}
