/*
 * Runs the PvP refund popup as a controller that completes with Unit. OnStart builds the popup
 * view, shows it with a fade under an invisible overlay, then passes the processed rewards to the
 * rewards handler before completing. The claim button plays the ticket-refund animation when the
 * shown rewards include PvP tickets, then closes the popup. Early exits after a cancel or a dead
 * controller call Cancel instead of Complete, and OnStop unhooks and disposes the view.
 */
using System;
using System.Linq;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Pvp.Lobby.Animators;
using BB.Features.Pvp.Lobby.Factories;
using BB.Features.Pvp.Lobby.Views;
using BB.Features.Rewards;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Features.Pvp.Lobby.Controllers
{
    internal class PvpRefundPopupController : ControllerWithResultBase<Unit>
    {
        private readonly Parameters _parameters;
        private readonly IPvpLobbyViewsFactory _lobbyViewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly Func<PvpShowingBehaviorFactory> _showingBehaviorFactoryFunc;
        private readonly IPvpRefundTicketsAnimator _refundTicketsAnimator;

        private IPvpRefundPopupView _popupView;

        public PvpRefundPopupController(
            Parameters parameters,
            IPvpLobbyViewsFactory lobbyViewsFactory,
            IShowPopupCommand showPopupCommand,
            IOverlayFactory overlayFactory,
            IRewardsHandler rewardsHandler,
            Func<PvpShowingBehaviorFactory> showingBehaviorFactoryFunc,
            IPvpRefundTicketsAnimator refundTicketsAnimator)
        {
            _parameters = parameters;
            _lobbyViewsFactory = lobbyViewsFactory;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
            _rewardsHandler = rewardsHandler;
            _showingBehaviorFactoryFunc = showingBehaviorFactoryFunc;
            _refundTicketsAnimator = refundTicketsAnimator;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// async void means no caller observes this method. View creation and popup showing are
        /// each followed by a dead-controller check, because the controller can stop while
        /// awaiting.
        /// </summary>
        protected override async void OnStart()
        {
            var viewOperationResult = await _lobbyViewsFactory.CreateRewardsRefundPopupViewAsync(_parameters.RewardSkins, StopToken);
            if (viewOperationResult.IsCancelled || IsControllerDead)
            {
                // _popupView is not set yet at this point, so OnStop would not dispose a view that
                // finished loading. It is released here instead.
                viewOperationResult.DisposeIfCompleted();
                Cancel();
                return;
            }

            _popupView = viewOperationResult.Result;
            // The handler is attached only once the view exists. OnStop removes it behind the same
            // non-null _popupView check.
            _popupView.ClaimButtonClicked += OnClaimButtonClicked;

            // The child view context and the overlay cover both the popup display and the rewards
            // handling, and both are disposed before Complete runs.
            using (var childViewContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                IShowingBehavior showingBehavior = _showingBehaviorFactoryFunc.Invoke()
                    .SetupDefaultSettings(false, true)
                    .Setup(PvpShowingBehaviorUtils.SetupFadeInOut)
                    .Create();

                await _showPopupCommand.ShowPopupAsync(_popupView, childViewContext, StopToken, showingBehavior);
                if (IsControllerDead)
                {
                    Cancel();
                    return;
                }

                // The processed rewards, not the display skins, go to the rewards handler, and
                // only after ShowPopupAsync has returned.
                await _rewardsHandler.HandleAsync(this, _parameters.ProcessedRewards, RewardsHandlerSettings.PvpRewardsHandlerSettings, childViewContext);
            }

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            // _popupView stays null when OnStart exited before storing the view. Only a created
            // view is unhooked and disposed here.
            if (_popupView != null)
            {
                _popupView.ClaimButtonClicked -= OnClaimButtonClicked;
                _popupView.Dispose();
            }
        }

        protected override void OnDispose()
        {
        }

        private async void OnClaimButtonClicked()
        {
            // RewardSkins drive the animation. It plays only if some skin is PvpTickets, and all
            // such amounts are summed and cast to int, e.g. ticket skins of 5 and 3 give 8.
            if (_parameters.RewardSkins.FirstOrDefault(x => x.Type == RewardType.PvpTickets) != null)
            {
                int ticketsCount = (int)_parameters.RewardSkins.Where(x => x.Type == RewardType.PvpTickets).Sum(x => x.Amount);
                await _refundTicketsAnimator.AnimateAsync(_parameters.LobbyView, _popupView, ticketsCount, StopToken);
                // If the controller died during the animation, the popup is not closed here;
                // OnStop disposes the view.
                if (IsControllerDead)
                {
                    return;
                }
            }

            _popupView.DoClose(Unit.Nothing);
        }

        /// <summary>
        /// Inputs for one refund popup. RewardSkins are the displayed rewards and decide the ticket
        /// animation, ProcessedRewards go to the rewards handler, and LobbyView supplies the
        /// balance widget that the animation borrows.
        /// </summary>
        public class Parameters
        {
            public readonly RewardModel[] RewardSkins;
            public readonly RewardModel[] ProcessedRewards;
            public readonly IPvpLobbyView LobbyView;

            public Parameters(RewardModel[] rewardSkins, RewardModel[] processedRewards, IPvpLobbyView lobbyView)
            {
                RewardSkins = rewardSkins;
                ProcessedRewards = processedRewards;
                LobbyView = lobbyView;
            }
        }
    }
}
