/*
 * Shows the redeem popup for a finished tournament and pays out its rewards. OnInitialize builds
 * the popup from the user model's rank and rewards, plus a centered rewards table sized from the
 * popup. OnStart attaches the table, hooks the Collect and Play events and shows the popup. OnStop
 * detaches and unhooks them, and OnDispose then frees both views. Collect calls the redeem
 * endpoint while the view context is locked and a spinner shows, closes the popup, hands any paid
 * rewards to the rewards handler and completes. Play asks a parent to open the tournament and
 * completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.DailyTournaments.Api;
using BB.Features.DailyTournaments.Events;
using BB.Features.DailyTournaments.Models;
using BB.Features.DailyTournaments.Views;
using BB.Features.ErrorHandling;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Views.RewardsTable;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Features.DailyTournaments
{
    public class TournamentRedeemController : ControllerWithResultBase
    {
        /// <summary>
        /// Text modes the rewards table uses for coin and credit rewards, daily variants included;
        /// other reward types have no entry in this map.
        /// </summary>
        private static readonly Dictionary<RewardType, TextModes> RewardsTextModesSettings = new Dictionary<RewardType, TextModes>
        {
            {RewardType.Coins, TextModes.OneToOneToShortAndZeroToFourDigits},
            {RewardType.DailyCoins, TextModes.OneToOneToShortAndZeroToFourDigits},
            {RewardType.Credits, TextModes.OneToOneToShortAndZeroToFourDigits},
            {RewardType.DailyCredits, TextModes.OneToOneToShortAndZeroToFourDigits}
        };

        /// <summary>
        /// Input from the caller: the tournament to redeem and the user's ranking entry whose rank
        /// and rewards the popup displays.
        /// </summary>
        public sealed class Parameters
        {
            public readonly int TournamentId;
            public readonly TournamentUserModel UserModel;

            public Parameters(int tournamentId, TournamentUserModel userModel)
            {
                TournamentId = tournamentId;
                UserModel = userModel;
            }
        }

        private readonly BB.Assets.IUiFactory _uiFactory;
        private readonly IRewardsTableViewFactory _rewardsViewFactory;
        private readonly ITournamentsApi _tournamentsApi;
        private readonly IOverlayFactory _overlayFactory;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IRewardsHandler _rewardsHandler;

        private readonly int _tournamentId;
        private readonly TournamentUserModel _userModel;

        private ITournamentRedeemPopup _popup;
        private BB.Features.Rewards.Views.RewardsTable.IRewardsTableView _rewardsView;

        public TournamentRedeemController(
            Parameters parameters,
            BB.Assets.IUiFactory uiFactory,
            IRewardsTableViewFactory rewardsViewFactory,
            ITournamentsApi tournamentsApi,
            IOverlayFactory overlayFactory,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IRewardsHandler rewardsHandler)
        {
            _uiFactory = uiFactory;
            _rewardsViewFactory = rewardsViewFactory;
            _tournamentsApi = tournamentsApi;
            _overlayFactory = overlayFactory;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _rewardsHandler = rewardsHandler;
            _tournamentId = parameters.TournamentId;
            _userModel = parameters.UserModel;
        }

        protected override void OnInitialize()
        {
            _popup = _uiFactory.Create<ITournamentRedeemPopup>()
                .WithRank(_userModel.Rank)
                .WithRewards(_userModel.Rewards);

            // The table takes its container and item sizes from the popup, so the popup must be
            // created first; the table is attached to the popup's container only in OnStart.
            _rewardsView = _rewardsViewFactory.Create(
                _popup.RewardsContainerSize, 
                _popup.RewardSize,
                Monosyne.Layouts.Segments.SegmentAlignMode.Center, 
                Monosyne.Layouts.Segments.SegmentAlignMode.Center,
                RewardsTextModesSettings);
            _rewardsView.AddRewards(_userModel.Rewards);
        }

        protected override async void OnStart()
        {
            _popup.Collect += OnCollect;
            _popup.Play += OnPlay;

            _popup.RewardsContainer.AddChild(_rewardsView);

            await ViewContext.ShowAsync(_popup, StopToken, ShowingBehaviors.DefaultNoTapOutside);
        }

        protected override void OnStop()
        {
            // The table is detached here, before OnDispose disposes it, and the handlers are
            // unhooked so no button event reaches the controller after stop.
            _popup.RewardsContainer.RemoveChild(_rewardsView);

            _popup.Collect -= OnCollect;
            _popup.Play -= OnPlay;
        }

        protected override void OnDispose()
        {
            _popup.Dispose();
            _rewardsView.Dispose();
        }

        private async void OnCollect()
        {
            OperationResult<RedeemPayoutResponse> result;
            // The view context stays locked and the spinner shows only for the network call; both
            // using blocks end before the popup closes and before rewards are handled.
            using (var lockedContext = await ViewContext.LockAsync())
            using (_overlayFactory.Show(lockedContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                // The strategy shows a connection-lost popup when there is no internet and an
                // error popup with code 120 for recoverable exceptions, and returns an
                // OperationResult.
                result = await _networkExecutionStrategyBuilderFactory()
                    .ShowConnectionLostPopupIfNoInternet(lockedContext, StopToken)
                    .ShowErrorPopupIfRecoverableException(
                        errorCode: 120,
                        lockedContext, 
                        StopToken)
                    .Build<RedeemPayoutResponse>()
                    .ExecuteAsync(() => _tournamentsApi.RedeemPayoutAsync(_tournamentId), StopToken);
            }
            // The popup closes whether or not the payout succeeded.
            _popup.DoClose(Unit.Nothing);
            
            if (result.IsCompleted)
            {
                // Only the ids of the paid rewards are passed on to the rewards handler.
                var rewardIds = result.Result.Enumerate().Select(r => r.Id).ToArray();
                await _rewardsHandler.HandleAsync(this, rewardIds,
                    RewardsHandlerSettings.TournamentRewardsHandlerSettings);
            }
            // Completes even when the request failed, so a failed redeem ends the flow with
            // nothing handed to the rewards handler.
            Complete(Unit.Nothing);
        }

        private void OnPlay()
        {
            // A bubbling event, so an ancestor controller decides how to open the tournament; this
            // controller only ends.
            DispatchBubblingEvent(new OpenTournamentEvent(_tournamentId));
            Complete(Unit.Nothing);
        }
    }
}
