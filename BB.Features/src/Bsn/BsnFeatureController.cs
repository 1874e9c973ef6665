/*
 * Hosts the social-network feature inside the featured system. On initialize it adds a
 * notification child controller when relations are active. Between start and stop it listens for
 * MajorFeatureUpdated from the settings. When that event fires, it shows a reconnect-required
 * popup and then raises a session close with a reconnect reason.
 */
using System;
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn.Notifications;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using BB.Features.Session;

namespace BB.Features.Bsn
{
    public class BsnFeatureController : ControllerBase
    {
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly IFeaturedSystemViewContext _featuredSystemViewContext;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IShowReconnectRequiredPopupCommand _showReconnectPopupCommand;
        private readonly ISessionEventAggregator _eventAggregator;

        public BsnFeatureController(IBingoSocialNetworkSettings bingoSocialNetworkSettings, IFeaturedSystemViewContext featuredSystemViewContext,
            ICreateControllerCommand createControllerCommand, IShowReconnectRequiredPopupCommand showReconnectPopupCommand, ISessionEventAggregator eventAggregator)
        {
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _featuredSystemViewContext = featuredSystemViewContext;
            _createControllerCommand = createControllerCommand;
            _showReconnectPopupCommand = showReconnectPopupCommand;
            _eventAggregator = eventAggregator;
        }

        protected override void OnInitialize()
        {
            // Checked only once, at initialization. A later change to relations is handled through
            // the reconnect path, not by adding or removing the child here.
            if (_bingoSocialNetworkSettings.IsRelationsFeatureActive)
            {
                _createControllerCommand.CreateAndAddController<BsnNotificationController>(this, viewContext: _featuredSystemViewContext.ViewContext);
            }
        }

        protected override void OnStart()
        {
            // The handler is attached only between OnStart and OnStop.
            _bingoSocialNetworkSettings.MajorFeatureUpdated += OnMajorFeatureUpdated;
        }

        protected override void OnStop()
        {
            _bingoSocialNetworkSettings.MajorFeatureUpdated -= OnMajorFeatureUpdated;
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Runs as a fire-and-forget event handler. The session close is raised only after the
        /// popup task finishes, whatever result it returns.
        /// </summary>
        private async void OnMajorFeatureUpdated()
        {
            await _showReconnectPopupCommand.ExecuteAsync(ViewContext, StopToken);
            _eventAggregator.CloseSession.Raise(Session.Reason.ReconnectRequested("Reconnect requested"));
        }
    }
}
