/*
 * Shows an "unable to connect" indicator while the round freeze detector reports a freeze. The
 * view is created on initialize and placed in the layout node "disconection_message" on start. On
 * start the controller also subscribes to freeze events; on stop it unsubscribes and removes the
 * view, and on dispose it releases the view. A shown flag makes repeated freeze or release events
 * do nothing until the opposite event arrives.
 */
using System;
using BB.Assets;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Features.FreezeDetector;
using BB.Bingo.RoomModules.DisconnectIndicator.Indicator.Views;
using BB.Logging;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Bingo.RoomModules.DisconnectIndicator
{
    internal class DisconnectIndicatorModuleController : ModuleControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(DisconnectIndicatorModuleController), LogCategory.Bingo);

        private readonly IUiFactory _uiFactory;

        private readonly ContainerNode _indicatorCanvas;
        private readonly IRoundFreezeDetector _freezeDetector;

        private IDisconnectIndicatorView _disconnectionIndicationView;
        /// <summary>
        /// True from the moment a show starts until the matching release hides the view; it keeps
        /// ShowAsync and Hide from running twice in a row.
        /// </summary>
        private bool _isDisconnectionPopupShown;

        public DisconnectIndicatorModuleController(
            IUiFactory uiFactory,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IRoundFreezeDetector freezeDetector)
        {
            _uiFactory = uiFactory;
            _freezeDetector = freezeDetector;
            _indicatorCanvas = bingoRoomLayoutView.GetNode<ContainerNode>("disconection_message");
        }

        protected override void OnInitialize()
        {
            // The view is created here rather than in the constructor, so OnStart depends on
            // OnInitialize having already run.
            _disconnectionIndicationView = _uiFactory.Create<IDisconnectIndicatorView>(true);
        }

        protected override void OnStart()
        {
            _indicatorCanvas.AddChild(_disconnectionIndicationView);
            _freezeDetector.FreezeOccured += OnFreezeOccurred;
            _freezeDetector.FreezeReleased += OnFreezeReleased;
        }

        protected override void OnStop()
        {
            // Handlers are removed before the view is detached so no freeze event reaches a view
            // that is no longer in the layout.
            _freezeDetector.FreezeOccured -= OnFreezeOccurred;
            _freezeDetector.FreezeReleased -= OnFreezeReleased;
            _indicatorCanvas.RemoveChild(_disconnectionIndicationView);
        }

        protected override void OnDispose()
        {
            _disconnectionIndicationView.Dispose();
        }

        private void OnFreezeReleased()
        {
            // A release with no visible indicator, such as one arriving before any freeze, is
            // ignored.
            if (!_isDisconnectionPopupShown)
                return;

            _isDisconnectionPopupShown = false;

            Log.Info("Hide indicator");

            _disconnectionIndicationView.Hide();
        }

        private async void OnFreezeOccurred()
        {
            if (_isDisconnectionPopupShown)
                return;

            // The flag is set before awaiting, so a release that comes during the show animation
            // still finds it set and hides the view.
            _isDisconnectionPopupShown = true;

            Log.Info("Show indicator");

            await _disconnectionIndicationView.ShowAsync();
        }
    }
}
