/*
 * Round-summary state that shows the collection-complete postcard, stamp and rewards table, then
 * offers the collect and share buttons. Entering runs three steps on one cancellable flow: build
 * the rewards table, play the postcard, sound, stamp and rewards animation, then wait for the
 * share buttons. Collect, share and the buttons' timer each end in DoExit, and share first posts
 * every feedpost model. Exiting adds the rewards to the summary view info and, unless cancelled,
 * shows the wheel progress again and hides the collection-complete view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Controllers;
using BB.Features.City.Models;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Views.RewardsTable;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne.Layouts.Segments;
using IFlow = Core.Utils.IFlow;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.CollectionCompleteState
{
    internal class CollectionCompleteState : RoundSummaryStateWithShare<ICollectionCompleteStateView>
    {
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundPlayer;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IRewardsTableViewFactory _rewardsViewFactory;
        private readonly Parameters _parameters;
        
        /// <summary>
        /// Text colour mode for each reward type in the rewards table built by
        /// InitializeCityRewardsAsync. PierBall and Superball get Orange, Points and Spins get
        /// Green.
        /// </summary>
        private readonly Dictionary<RewardType, TextModes> _rewardsTextModesSettings = new Dictionary<RewardType, TextModes>
        {
            {RewardType.PierBall, TextModes.Orange},
            {RewardType.Superball, TextModes.Orange},
            {RewardType.Points, TextModes.Green},
            {RewardType.Spins, TextModes.Green}
        };
        
        /// <summary>
        /// Built by CollectionCompleteStateFactory: the base Rewards are the claimed turn-in
        /// rewards, FeedpostModels come from the turn-in achievements, and the tier picks the
        /// postcard shown.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly CityTier CurrentCollectionTier;
            public readonly IReadOnlyCollection<FeedpostModel> FeedpostModels;

            public Parameters(
                IReadOnlyCollection<RewardModel> rewards, IReadOnlyCollection<FeedpostModel> feedpostModels,
                CityTier currentCollectionTier) : base(rewards)
            {
                CurrentCollectionTier = currentCollectionTier;
                FeedpostModels = feedpostModels;
            }
        }

        public CollectionCompleteState(Parameters parameters, IBingoRoomSoundsPlayer bingoRoomSoundPlayer,
            IFeedpostSharingCommand feedpostSharingCommand, IUiFactory uiFactory,
            IRewardsTableViewFactory rewardsViewFactory, IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IRoundSummarySettings roundSummaryShareStateSettings) : base(parameters, uiFactory, itemsHandlers, roundSummaryShareStateSettings)
        {
            _parameters = parameters;
            _bingoRoomSoundPlayer = bingoRoomSoundPlayer;
            _feedpostSharingCommand = feedpostSharingCommand;
            _rewardsViewFactory = rewardsViewFactory;
        }

        /// <summary>
        /// Shares the ordering scale with FinalStateBase, which returns 78.
        /// </summary>
        public override int Order => 77;
        
        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            // If the token was cancelled while the base was entering, the state exits at once,
            // with no rewards table and no animation.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }
            
            // The steps are added in this order so that the rewards view is set on StateView
            // before ShowCollectionCompleteRewardsAsync reveals it.
            IFlow flow = new Flow(CancellationToken, "CollectionCompleteEnteringFlow");
            await flow
                .WithTask(InitializeCityRewardsAsync)
                .WithTask(ShowCollectionCompleteAnimationAsync)
                .WithTask(WaitAndShowShareButtonsAsync)
                .Run();
        }

        protected override async Task OnExitingAsync()
        {
            // Rewards are counted into the summary view info even when cancelled, so the totals
            // hold when the animations are skipped.
            _parameters.Rewards.ForEach(r => RoundSummaryContext.SummaryViewInfo.IncreaseValueForReward(r));
            if (!CancellationToken.IsCancellationRequested)
            {
                // Shows the wheel progress again after ShowCollectionCompleteAnimationAsync hid
                // it. The component can be null, so it is checked before use.
                if (View.WheelProgressComponent != null)
                    View.WheelProgressComponent.Show();
                await StateView.HideCollectionCompleteAsync();
            }
            await base.OnExitingAsync();
        }

        protected override void OnCollectButtonClicked()
        {
            base.OnCollectButtonClicked();
            DoExit();
        }

        /// <summary>
        /// Sharing finishes, or stops at cancellation, before DoExit runs, so the state does not
        /// exit partway through a post.
        /// </summary>
        protected override async void OnShareButtonClicked()
        {
            base.OnShareButtonClicked();
            await ShareRewardsAsync();
            DoExit();
        }

        protected override void OnButtonsHiddenByTimer()
        {
            base.OnButtonsHiddenByTimer();
            DoExit();
        }

        private async Task ShareRewardsAsync()
        {
            // Posts go out one at a time, in collection order. A cancellation stops the loop after
            // the current post. An empty collection posts nothing.
            foreach (var model in _parameters.FeedpostModels)
            {
                await _feedpostSharingCommand.ExecuteAsync(Controller, model);
                if (CancellationToken.IsCancellationRequested)
                    return;
            }
        }

        private Task ShowCollectionCompleteAnimationAsync()
        {
            // Hides the wheel progress while the postcard covers the summary. OnExitingAsync shows
            // it again.
            if (View.WheelProgressComponent != null)
                View.WheelProgressComponent.Hide();
            IFlow prizeFlow = new Flow(CancellationToken, "ShowCollectionCompleteAnimationFlow");
            return prizeFlow
                .WithTask(() => StateView.ShowCollectionCompletePostCardAsync(RoundSummaryContext.CityInfo.Id, _parameters.CurrentCollectionTier))
                .WithVoid(() => _bingoRoomSoundPlayer.PlaySound("mc_sfxRoundSummary_TurnIn", false, false, false))
                .WithTask(StateView.ShowCollectionCompleteStampAsync)
                .WithTask(StateView.ShowCollectionCompleteRewardsAsync)
                .Run();
        }

        private async Task InitializeCityRewardsAsync()
        {
            // The table is built by the factory through TaskUtils.Run and centred both ways inside
            // the placeholder. Each reward cell uses the view's RewardSize.
            IRewardsTableView view =
                await TaskUtils.Run(() => _rewardsViewFactory.Create(StateView.CityRewardsPlaceHolderSize,
                    StateView.RewardSize, SegmentAlignMode.CENTER, SegmentAlignMode.CENTER, _rewardsTextModesSettings));

            // The view is not yet handed to StateView here, so it is disposed on cancellation
            // rather than left alive.
            if (CancellationToken.IsCancellationRequested)
            {
                view.Dispose();
                return;
            }

            // CreditsViaLink rewards are left out of the table, and every other reward is shown as
            // going to the wallet. For example, rewards [Points, CreditsViaLink] show only the
            // Points entry.
            IEnumerable<RewardModel> transferredToMainWallet =
                _parameters.Rewards.Where(r => r.Type != RewardType.CreditsViaLink);
            view.AddRewards(transferredToMainWallet, RewardDestination.Wallet);
            StateView.SetRewardsView(view);
        }
    }
}
