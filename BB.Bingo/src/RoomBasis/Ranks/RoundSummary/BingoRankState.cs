/*
 * Runs the round-summary step that shows the player's rank places and then plays reward fly
 * animations before leaving. On entry the distinct rank amounts are sorted and capped at four
 * places for the view. When the parameters carry a feedpost model, the base class's share-button
 * flow takes over; otherwise the view moves to its award state and the rewards play at once. The
 * collect, share and timer callbacks all end in the same sequence: hide the rank rewards, show the
 * rewards, then DoExit. Sharing posts the feedpost first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BB.Assets;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Bingo.RoomBasis.Ranks.RoundSummary.Views;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.Room.Round.Common;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomBasis.Ranks.RoundSummary
{
    internal class BingoRankState : RoundSummaryStateWithShare<IBingoRanksStateView>
    {
        /// <summary>
        /// Cap on places shown, matching the four place slots the view resolves.
        /// </summary>
        private const int SupportedPlacesAmount = 4;

        private readonly Parameters _parameters;
        private readonly IRoundSummaryRewardsAnimationsFactory _animationsFactory;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        /// <summary>
        /// Filled on entry and read by ShowRewardsAsync, so every reward path depends on entry
        /// having reached this point.
        /// </summary>
        private long[] _ranksPlaces;

        public BingoRankState(
            Parameters parameters,

            IRoundSummaryRewardsAnimationsFactory animationsFactory,
            IFeedpostSharingCommand feedpostSharingCommand,
            IUiFactory uiFactory,
            BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IRoundSummarySettings roundSummaryShareStateSettings)
            : base(parameters, uiFactory, itemsHandlers, roundSummaryShareStateSettings)
        {
            _parameters = parameters;

            _animationsFactory = animationsFactory;
            _feedpostSharingCommand = feedpostSharingCommand;
        }

        public override int Order => 44;

        protected override async System.Threading.Tasks.Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // A cancellation during base entry skips the rank display and leaves the state at
            // once.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            // Example: rank amounts 5, 2, 2, 1, 7, 3 become 1, 2, 3, 5 after de-duplication,
            // ascending sort and the four-place cap.
            _ranksPlaces = _parameters.Ranks
                .Select(r => r.Amount)
                .Distinct()
                .OrderBy(r => r)
                .Take(SupportedPlacesAmount)
                .ToArray();

            await StateView.ShowRanksAsync(_ranksPlaces);

            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            // IsShared is true only when a feedpost model was supplied, which the factory does
            // when at least one rank is a top-three place.
            if (_parameters.IsShared)
            {
                await WaitAndShowShareButtonsAsync();
            }
            else
            {
                // Without sharing, the award transition and the reward animations go through a
                // Flow bound to this state's cancellation token, and the state exits once it
                // completes.
                await new Flow(CancellationToken, "ShowRankRewards")
                    .WithTask(() => StateView.HideRankRewardsAsync())
                    .WithTask(ShowRewardsAsync)
                    .Run();
                DoExit();
            }
        }

        protected override async System.Threading.Tasks.Task OnExitingAsync()
        {
            // The place panel is hidden only when the state was not cancelled; base exit runs in
            // either case.
            if (!CancellationToken.IsCancellationRequested)
            {
                await StateView.HideRanksAsync();
            }

            await base.OnExitingAsync();
        }

        protected override async void OnCollectButtonClicked()
        {
            base.OnCollectButtonClicked();
            
            await CollectRewardsAndExitAsync();
        }    

        protected override async void OnShareButtonClicked()
        {
            base.OnShareButtonClicked();
            
            // The share command completes before the rewards are collected and the state exits.
            await ShareRanksAsync();
            await CollectRewardsAndExitAsync();
        }

        protected override async void OnButtonsHiddenByTimer()
        {
            base.OnButtonsHiddenByTimer();

            await StateView.HideRankRewardsAsync();

            // On cancellation the state returns without animating rewards or calling DoExit.
            if (CancellationToken.IsCancellationRequested)
            {
                return;
            }

            await ShowRewardsAsync();
            
            DoExit();
        }

        protected virtual async System.Threading.Tasks.Task CollectRewardsAndExitAsync()
        {
            await StateView.HideRankRewardsAsync();
                    
            if (CancellationToken.IsCancellationRequested)
            {
                return;
            }

            await ShowRewardsAsync();
            DoExit();
        }

        protected virtual System.Threading.Tasks.Task ShareRanksAsync()
        {
            // Passes this state's controller and the parameters' feedpost model to the sharing
            // command.
            return _feedpostSharingCommand.ExecuteAsync(Controller, _parameters.FeedpostModel);
        }

        private async System.Threading.Tasks.Task ShowRewardsAsync()
        {
            // _ranksPlaces is ascending, so this is its first element, the best place. The factory
            // builds parameters only from a non-empty rank list, so the array has at least one
            // entry here.
            var minPlace = _ranksPlaces.Min();
            
            foreach (var reward in RoundSummaryContext.RanksRewards)
            {
                // City-experience rewards animate with the best place, and only when city progress
                // is available; otherwise they are skipped. Every other reward type uses the
                // accrued fly animation.
                if (reward.Type == RewardType.CityExperience)
                {
                    if (RoundSummaryContext.CityProgressInfo.IsAvaliable)
                    {
                        var deferredRankXpAnimation = _animationsFactory.CreateRankFlyRewardAnimation(reward, (int)minPlace, View, RoundSummaryContext);
                        await deferredRankXpAnimation.StartActionAsync(FramePulse);
                    }
                }
                else
                {
                    var deferredAnimation = _animationsFactory.CreateAccuredFlyRewardAnimation(reward, View, RoundSummaryContext, true);
                    await deferredAnimation.StartActionAsync(FramePulse);
                }

                // Checked after each reward, so the remaining animations are not started once
                // cancelled.
                if (CancellationToken.IsCancellationRequested)
                {
                    return;
                }
            }
        }

        public class Parameters : RoundSummaryStateParameters
        {
            public readonly IReadOnlyCollection<RewardModel> Ranks;
            
            public readonly FeedpostModel FeedpostModel;
            
            public readonly bool IsShared;

            public Parameters(IReadOnlyCollection<RewardModel> rewards, IReadOnlyCollection<RewardModel> ranks, FeedpostModel feedpostModel = null)
                : base(rewards)
            {
                Ranks = ranks;
                FeedpostModel = feedpostModel;
                // A non-null feedpost model is what turns on the share buttons.
                IsShared = feedpostModel != null;
            }
        }
    }
}
