/*
 * Runs a dialog that greets the current user by name and shows the credits collected when there
 * are any. Closing the view completes the controller with Unit.Nothing as its result. The view is
 * built in OnInitialize, wired and shown in OnStart, unwired in OnStop and disposed in OnDispose,
 * so OnStart relies on OnInitialize having set the view first.
 */
using BB.App.Panels.Side.Friends.FriendsCenter.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Resources.Loader;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.Store;
using Monosyne;

namespace BB.App.Panels.Side.Friends.FriendsCenter
{
    public class MitzyDialogController : ControllerWithResultBase {
        private readonly FriendCenterMiztyModel _model;
        private readonly IFriendsCenterViewsFactory _viewsFactory;
        private readonly GameSession _session;

        private IMitzyDialogView _dialogView;

        public MitzyDialogController(FriendCenterMiztyModel model, IFriendsCenterViewsFactory viewsFactory, GameSession session) {
            _model = model;
            _viewsFactory = viewsFactory;
            _session = session;
        }

        protected override void OnInitialize() {
            _dialogView = _viewsFactory.CreateMitzyDialogView();
            _dialogView.SetName(_session.UserProfile.UserName);
            // With zero or a negative count the credits setter is never called, so the view keeps
            // whatever it shows by default instead of showing 0.
            if (_model.CreditsCollected > 0) {
                _dialogView.SetCreditsCollected(_model.CreditsCollected);
            }
        }

        protected override void OnStart() {
            _dialogView.Close += OnClose;
            _dialogView.Show(Canvas);
        }

        protected override void OnStop() {
            _dialogView.Close -= OnClose;
        }

        protected override void OnDispose() {
            _dialogView.Dispose();
        }

        private void OnClose() {
            Complete(Unit.Nothing);
        }
    }
}
