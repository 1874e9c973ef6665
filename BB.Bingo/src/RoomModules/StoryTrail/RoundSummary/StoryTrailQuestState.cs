/*
 * Runs the Story Trail quest step of the round summary, picking one of two views from
 * IStoryTrailViewsFactory by whether any quest is completed. If one is, every quest's item counter
 * is animated in turn on the completed-quest view, then the rewards of completed quests are shown
 * while that view hides. Otherwise the uncompleted-quest view animates the first incomplete
 * quest's counter. Each sequence is a Flow bound to the state's CancellationToken. The state ends
 * with DoExit, or with DoFinish when view creation is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.StoryTrail.Common;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Bingo.RoomModules.StoryTrail.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Bingo.RoomModules.StoryTrail.RoundSummary
{
    internal class StoryTrailQuestState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        /// <summary>
        /// The base gets an empty reward array; the rewards this state shows come from the
        /// completed quests instead.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly IReadOnlyCollection<StoryTrailSummaryQuestModel> Quests;

            public Parameters(
                IReadOnlyCollection<StoryTrailSummaryQuestModel> quests) : base(Array<RewardModel>.Empty)
            {
                Quests = quests;
            }
        }

        private readonly Parameters _parameters;
        private readonly IStoryTrailViewsFactory _viewsFactory;
        /// <summary>
        /// Called only on the completed path, once the counters have finished, to build the command
        /// that lays out the rewards list.
        /// </summary>
        private readonly Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> _createShowRewardsListsCommandFunc;

        public StoryTrailQuestState(
            Parameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IStoryTrailViewsFactory viewsFactory,
            Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> createShowRewardsListsCommandFunc)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _viewsFactory = viewsFactory;
            _createShowRewardsListsCommandFunc = createShowRewardsListsCommandFunc;
        }

        public override int Order => 59;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();    

            // Cancelled during base entering: exit before any quest view is created.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }
            
            // One completed quest is enough to choose the completed view. An empty Quests
            // collection falls to the else branch, where First throws InvalidOperationException.
            if (_parameters.Quests.Any(q => q.IsCompleted))
            {
                await ShowCompletedQuestsAsync();
            }
            else
            {
                await ShowUncompletedQuestAsync();
            }
        }

        private async Task ShowCompletedQuestsAsync()
        {
            var modResult = await _viewsFactory
                .CreateSummaryCompletedQuestViewAsync(CancellationToken)
                .ThenDisposeResultIfCancelledAsync(CancellationToken);

            // On a cancelled result the state calls DoFinish rather than DoExit.
            if (modResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            var modView = modResult.Result;

            StateView.SetView(modView);
            StateView.Static();

            var questsCollected  = await ShowQuestsCollectingAsync(modView);
            if (!questsCollected)
            {
                DoFinish();
                return;
            }

            // Rewards of completed quests are flattened in quest order; completed quests with 2
            // and 1 rewards plus an incomplete one give a list of 3.
            var rewards = _parameters.Quests
                .Where(q => q.IsCompleted)
                .SelectMany(q => q.Rewards)
                .ToList();

            var showRewardsCommand = _createShowRewardsListsCommandFunc.Invoke(View, RoundSummaryContext);
            
            // HideAsync starts in the first step but is awaited only in the last, so the view
            // hides while the rewards list runs.
            var hideStateTask = Task.CompletedTask;

            // Created before the flow starts, so the subscription is already in place when
            // HideAsync begins.
            var waitReadyToShowRewardsEventTask = TaskUtils.FromEventSafe(
                action => modView.ReadyToShowRewards += action,
                action => modView.ReadyToShowRewards -= action,
                CancellationToken);

            await new Flow(CancellationToken, $"ShowCompletedQuestRewardsFlow")
                .WithVoid(() => { hideStateTask = modView.HideAsync(); })
                .WithTask(() => waitReadyToShowRewardsEventTask)
                .WithTask(() => showRewardsCommand.ExecuteAsync(modView.RewardsListPlaceholder, rewards, FramePulse, RoundSummaryShowRewardsCommandConfig.Default, CancellationToken))
                .WithTask(() => hideStateTask)
                .Run();
            
            DoExit();
        }

        private async Task ShowUncompletedQuestAsync()
        {
            var modResult = await _viewsFactory
                .CreateSummaryUncompletedQuestViewAsync(CancellationToken)
                .ThenDisposeResultIfCancelledAsync(CancellationToken);

            if (modResult.IsCancelled)
            {
                DoFinish();
                return;
            }
            
            var modView = modResult.Result;

            // No quest is completed on this path, so this takes the first quest in collection
            // order.
            var quest = _parameters.Quests.First(q => !q.IsCompleted);    
            
            var showStateTask = Task.CompletedTask;

            var waitReadyToChangeCollectedItemsCountEventTask = TaskUtils.FromEventSafe(
                action => modView.ReadyToChangeCollectedItemsCount += action,
                action => modView.ReadyToChangeCollectedItemsCount -= action,
                CancellationToken);
            
            // The first SetItemsCount argument moves from InitialItemsCount to
            // TotalCollectedItemsCount once ReadyToChangeCollectedItemsCount fires; the flow then
            // waits for ShowAsync to end.
            await new Flow(CancellationToken, $"ShowUncompletedQuestFlow")
                .WithVoid(() => { modView.SetItemsCount(quest.InitialItemsCount, quest.CurrentCollectedItemsCount, quest.RequiredItemsCount); })
                .WithVoid(() => { StateView.SetView(modView); })
                .WithVoid(() => { StateView.Static(); })
                .WithVoid(() => { showStateTask = modView.ShowAsync(); })
                .WithTask(() => waitReadyToChangeCollectedItemsCountEventTask)
                .WithVoid(() => { modView.SetItemsCount(quest.TotalCollectedItemsCount, quest.CurrentCollectedItemsCount, quest.RequiredItemsCount); })
                .WithTask(() => showStateTask)
                .Run();

            DoExit();
        }

        /// <summary>
        /// Plays each quest's counter on the one completed-quest view, including quests not
        /// completed, which skip ShowCompleteAnimation. Only the first quest uses ShowAsync; later
        /// ones use RecompleteAsync, and FinishRecompleteAsync runs for quests that are neither
        /// first nor last.
        /// </summary>
        private async Task<bool> ShowQuestsCollectingAsync(IStoryTrailSummaryCompletedQuestView completedQuestView)
        {
            for (var i = 0; i < _parameters.Quests.Count; ++i)
            {
                var quest = _parameters.Quests.ElementAt(i);
                var isFirst = i == 0;
                var isLast = i == _parameters.Quests.Count - 1;

                // Each iteration builds its own wait task, created before the flow starts
                // ShowAsync or RecompleteAsync.
                var readyForReadyToChangeCollectedItemsCountEventTask = TaskUtils.FromEventSafe(
                    action => completedQuestView.ReadyToChangeCollectedItemsCount += action,
                    action => completedQuestView.ReadyToChangeCollectedItemsCount -= action,
                    CancellationToken);

                var showStateTask = Task.CompletedTask;

                // With three quests: quest 0 calls ShowAsync; quest 1 calls RecompleteAsync and
                // then FinishRecompleteAsync; quest 2 calls RecompleteAsync only. With one quest
                // it is both first and last, so only ShowAsync runs.
                await new Flow(CancellationToken, $"CollectQuestFlow")
                    .WithVoid(() => { completedQuestView.SetItemsCount(quest.InitialItemsCount, quest.CurrentCollectedItemsCount, quest.RequiredItemsCount); })
                    .WithVoid(() => { showStateTask = completedQuestView.ShowAsync(); }, isFirst)
                    .WithVoid(() => { showStateTask = completedQuestView.RecompleteAsync(); }, !isFirst)
                    .WithTask(() => readyForReadyToChangeCollectedItemsCountEventTask)
                    .WithVoid(completedQuestView.ShowCompleteAnimation, quest.IsCompleted)
                    .WithVoid(() => { completedQuestView.SetItemsCount(quest.TotalCollectedItemsCount, quest.CurrentCollectedItemsCount, quest.RequiredItemsCount); })
                    .WithTask(() => showStateTask)
                    .WithTask(completedQuestView.FinishRecompleteAsync, !isFirst && !isLast)
                    .Run();
            }

            return true;
        }
    }
}
