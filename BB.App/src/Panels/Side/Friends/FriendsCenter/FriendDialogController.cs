/*
 * Shows the dialog for one friend picked in the friends center and completes with Unit.Nothing as
 * soon as the user acts on it. OnInitialize creates the view and fills it from the friend's model,
 * the city info from the friends data provider and the social network settings. OnStart hooks the
 * view's four events and shows it on the canvas, and OnStop unhooks them. Inventory and join
 * requests are not handled here: they bubble up as events to the parent controller. Unfriending
 * awaits the communication service behind a spinner. Closing, like every other action, ends by
 * completing this controller.
 */
using System;
using BB.App.Panels.Side.Friends.FriendsCenter.Views;
using BB.Assets;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Inventory;
using BB.Features.SocialNetwork.Friends.Communication;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.User.Models;
using BB.UI.Controls;
using Core;
using Monosyne;

namespace BB.App.Panels.Side.Friends.FriendsCenter
{
    public class FriendDialogController : ControllerWithResultBase
    {
        #region Fields

        private readonly IFriendsCenterViewsFactory _viewsFactory;
        private readonly ISocialNetworkFriendsCommunicationService _friendsCommunicationService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFriendsDataProvider _friendsDataProvider;
        private readonly FriendsCenterUserModel _model;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        /// <summary>
        /// Created in OnInitialize and used by every later stage, so OnStart, OnStop and OnDispose
        /// rely on OnInitialize having run first.
        /// </summary>
        private IFriendDialogView _dialogView;

        #endregion

        #region Constructors

        public FriendDialogController(FriendsCenterUserModel model,
            IFriendsCenterViewsFactory viewsFactory,
            ISocialNetworkFriendsCommunicationService friendsCommunicationService,
            IOverlayFactory overlayFactory,
            IFriendsDataProvider friendsDataProvider,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings)
        {
            _model = model;
            _viewsFactory = viewsFactory;
            _friendsCommunicationService = friendsCommunicationService;
            _overlayFactory = overlayFactory;
            _friendsDataProvider = friendsDataProvider;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
        }

        #endregion

        #region Overrides

        protected override void OnInitialize()
        {
            _dialogView = _viewsFactory.CreateFriendDialogView();
            SetupDialogView();
        }

        protected override void OnStart()
        {
            // The handlers are attached only between OnStart and OnStop, so view events raised
            // outside that window reach no handler.
            _dialogView.InventoryClicked += OnInventoryClicked;
            _dialogView.UnfriendConfirmed += OnUnfriendConfirmed;
            _dialogView.JoinClicked += OnJoinClicked;
            _dialogView.Close += OnClose;

            _dialogView.Show(Canvas);
        }

        protected override void OnStop()
        {
            _dialogView.InventoryClicked -= OnInventoryClicked;
            _dialogView.UnfriendConfirmed -= OnUnfriendConfirmed;
            _dialogView.JoinClicked -= OnJoinClicked;
            _dialogView.Close -= OnClose;

        }

        protected override void OnDispose()
        {
            _dialogView.Dispose();
        }

        #endregion

        #region Private members

        private void OnInventoryClicked()
        {
            var userProfileModel = _model.Profile;
            // The inventory event needs a UserModel, so one is built from the profile's name, id
            // and avatar plus the frame id kept on the friends center model.
            var userModel = new UserModel(userProfileModel.UserName, userProfileModel.UserId, userProfileModel.Avatar, _model.FrameId);
            // This event bubbles to FriendsCenterController, whose HandleEvent opens the inventory
            // on the tab given here.
            DispatchBubblingEvent(new OpenUserInventoryEvent(userModel, InventoryTab.CollectionItems));
            Complete(Unit.Nothing);
        }

        private async void OnUnfriendConfirmed()
        {
            // Both the spinner over the dialog content and the child view context are disposed
            // when the block exits, whether the unfriend call returns or throws.
            using (_overlayFactory.ShowSpinnerWithOverlay(_dialogView.Content))
            using (var childContext = ViewContext.CreateChild())
            {
                await _friendsCommunicationService.UnfriendUserAsync(_model.Profile.UserId,"Friends Center", childContext, StopToken);
                Complete(Unit.Nothing);
            }
        }

        private void OnJoinClicked()
        {
            // FriendsCenterController closes its popup when this event reaches it, so joining also
            // dismisses the friends center.
            DispatchBubblingEvent(new JoinToFriendCityEvent(_model.Profile.UserId, _model.CityJoin.CityId));
            Complete(Unit.Nothing);
        }

        private void SetupDialogView()
        {
            var cityState = _friendsDataProvider.GetFriendCityInfo(_model.CityJoin.CityId);

            _dialogView.Name = _model.Profile.UserName;
            _dialogView.Online = _model.IsOnline;

            // Unfriend is blocked only for a Facebook friend, and only while neither the
            // internal-only friends mode nor the disabled-Facebook-features flag is on.
            _dialogView.UnfriendButtonDisabled = !_bingoSocialNetworkSettings.IsOnlyInternalFriendsFeatureActive &&
                                                 !_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled &&
                                                 _model.Relations.IsFacebookFriend;
            _dialogView.InventoryButtonDisabled = _model.Profile.IsPrivate;

            // A level lock wins over everything else: the button is locked and the
            // joinable/available check is skipped.
            if (cityState.IsCityLockedByLevel) {
                _dialogView.LockJoinButton();
            }
            else {
                // When not locked, join is enabled only if the friend's city is joinable and the
                // data provider reports that city as available.
                var enableJoinButton = _model.CityJoin.IsJoinable && cityState.IsCityAvailable;
                _dialogView.SetEnableJoinButton(enableJoinButton);
            }

            _dialogView.SetAvatar(_model, !_bingoSocialNetworkSettings.IsFacebookFeaturesDisabled,_bingoSocialNetworkSettings.IsAnyFriendsSyncPhaseEnabled);

            // Three cases set the city line: a joinable city shows the user in that city, an
            // online friend in an unjoinable city shows that they cannot be joined, and an offline
            // friend is simply left marked offline.
            if (_model.CityJoin.IsJoinable) {
                _dialogView.SetUserInCity(cityState.CityName);
            } else {
                if (_model.IsOnline) {
                    _dialogView.SetUserCannotJoinToFriendCity(cityState.CityName);
                } else {
                    _dialogView.Online = false;
                }
            }
        }

        private void OnClose()
        {
            Complete(Unit.Nothing);
        }

        #endregion
    }
}
