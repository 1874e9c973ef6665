/*
 * Shows an info dialog for one friend in the friends center and completes once the user acts on
 * it. The constructor takes the friend model and left-position flag from Parameters. OnInitialize
 * picks the confirmation variant and creates the view; OnStart subscribes to view events, adjusts
 * the view and shows it; OnStop detaches the same handlers. Profile and inventory clicks hide the
 * dialog, bubble an OpenUserInventoryEvent for a tab and complete. Unfriend confirmation calls the
 * unfriend service only for BSN friends before hiding and completing, and closing completes
 * directly, with every completion passing Monosyne.Unit.Nothing.
 */
using System;
using BB.Controllers;
using BB.Features.Bsn.Nfc.Models;
using BB.Features.GiftCenter;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.User.Models;
using BB.UI.Controls;
using Core;

namespace BB.Features.Bsn.Nfc.Controllers
{
    public class NewFriendsCenterFriendDialogController : ControllerWithResultBase
    {
        /// <summary>
        /// Constructor input: the friend model shown in the dialog and whether the tooltip should
        /// sit on the left.
        /// </summary>
        public class Parameters
        {
            public FriendsCenterUserModel Model;
            public bool IsShowLeft;

            public Parameters(FriendsCenterUserModel model, bool isShowLeft)
            {
                Model = model;
                IsShowLeft = isShowLeft;
            }
        }
        
        private readonly INewFriendsCenterViewsFactory _friendsCenterViewsFactory;
        private readonly FriendsCenterUserModel _model;
        private readonly ISocialNetworkFriendsCommunicationService _friendsCommunicationService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly bool _tooltipShowLeft;

        private Views.INewFriendsCenterFriendDialogView _view;

        public NewFriendsCenterFriendDialogController(
            Parameters parameters,
            INewFriendsCenterViewsFactory friendsCenterViewsFactory,
            ISocialNetworkFriendsCommunicationService friendsCommunicationService,
            IOverlayFactory overlayFactory,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings)
        {
            _model = parameters.Model;
            _tooltipShowLeft = parameters.IsShowLeft;

            _friendsCenterViewsFactory = friendsCenterViewsFactory;
            _friendsCommunicationService = friendsCommunicationService;
            _overlayFactory = overlayFactory;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
        }

        /// <summary>
        /// The view variant is chosen once, at creation, so settings that change while the dialog
        /// is open do not change its confirmation type.
        /// </summary>
        protected override void OnInitialize()
        {
            var dialogType = GetConfirmationTooltipType();
            _view = _friendsCenterViewsFactory.CreateFriendInfoDialogView(dialogType);
        }

        /// <summary>
        /// OnStop removes exactly these four handlers, so any subscription added here must also be
        /// removed there.
        /// </summary>
        protected override void OnStart()
        {
            _view.ProfileClicked += OnProfileClicked;
            _view.InventoryClicked += OnInventoryClicked;
            _view.UnfriendConfirmed += OnUnfriendConfirmed;
            _view.Closed += OnClosed;

            SetupView();
            _view.Show(Canvas);
        }

        protected override void OnStop()
        {
            _view.ProfileClicked -= OnProfileClicked;
            _view.InventoryClicked -= OnInventoryClicked;
            _view.UnfriendConfirmed -= OnUnfriendConfirmed;
            _view.Closed -= OnClosed;
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }

        private void SetupView()
        {
            if (_tooltipShowLeft)
            {
                _view.SetLeftPosition();
            }
            
            // A private profile gets its inventory button disabled; the profile button stays
            // available.
            if (_model.Profile.IsPrivate)
            {
                _view.DisableInventoryButton();
            }
        }

        /// <summary>
        /// Facebook relations count only when neither internal-only friends nor disabled Facebook
        /// features is active. With both flags off, a Facebook friend who is also a BSN friend gets
        /// Bingo, a Facebook-only friend gets Facebook, and anyone else gets Default. With
        /// internal-only mode on, even a Facebook friend gets Default.
        /// </summary>
        private NewFriendCenterFriendDialogConfirmationType GetConfirmationTooltipType()
        {
            bool isFbFriend =
                !(_bingoSocialNetworkSettings.IsOnlyInternalFriendsFeatureActive ||
                _bingoSocialNetworkSettings.IsFacebookFeaturesDisabled) &&
                _model.Relations.IsFacebookFriend;
            
            if (isFbFriend)
            {
                return _model.Relations.IsBsnFriend
                    ? NewFriendCenterFriendDialogConfirmationType.Bingo
                    : NewFriendCenterFriendDialogConfirmationType.Facebook;
            }

            return NewFriendCenterFriendDialogConfirmationType.Default;
        }
        
        /// <summary>
        /// The controller can stop while the hide animation is awaited, so the StopToken check
        /// keeps a stopped controller from dispatching the event or completing.
        /// </summary>
        private async void OnProfileClicked()
        {
            await _view.HideInfoDialogAsync();

            if (StopToken.IsCancellationRequested)
            {
                return;
            }
            
            OpenInventoryTab(Inventory.InventoryTab.UserInfo);
        }

        private async void OnInventoryClicked()
        {
            await _view.HideInfoDialogAsync();

            if (StopToken.IsCancellationRequested)
            {
                return;
            }
            
            OpenInventoryTab(Inventory.InventoryTab.CityPostcards);
        }

        private void OpenInventoryTab(Inventory.InventoryTab tab)
        {
            UserProfileModel profile = _model.Profile;

            // Builds a UserModel from the profile fields plus the frame id held on the
            // friends-center model, sends it up the hierarchy with the requested tab, then
            // completes the dialog.
            DispatchBubblingEvent(new OpenUserInventoryEvent(new UserModel(
                profile.UserName, profile.UserId, profile.Avatar, _model.FrameId, true), tab));

            Complete(Monosyne.Unit.Nothing);
        }
        
        /// <summary>
        /// Only BSN friends trigger a server unfriend call; for any other friend the dialog just
        /// hides and completes. The spinner over the view content and the child view context are
        /// both disposed when the using block exits, including on the early return. If the call is
        /// cancelled, the method returns without hiding or completing.
        /// </summary>
        private async void OnUnfriendConfirmed()
        {
            if (_model.Relations.IsBsnFriend)
            {
                using (_overlayFactory.ShowSpinnerWithOverlay(_view.Content))
                using (IViewContext childContext = ViewContext.CreateChild())
                {
                    await _friendsCommunicationService.UnfriendUserAsync(_model.Profile.UserId, "Friends Center",
                        childContext, StopToken);

                    if (StopToken.IsCancellationRequested)
                    {
                        return;
                    }
                }    
            }
            
            await _view.HideInfoDialogAsync();

            Complete(Monosyne.Unit.Nothing);
        }

        /// <summary>
        /// Closing without choosing an action completes with the same Unit value as the other
        /// paths, so callers cannot tell them apart by result.
        /// </summary>
        private void OnClosed()
        {
            Complete(Monosyne.Unit.Nothing);
        }
    }
}
