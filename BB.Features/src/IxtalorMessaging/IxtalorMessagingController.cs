/*
 * Controller that opens the Ixtalor messaging connection for the current server session when
 * started and closes it when stopped. Once the connection succeeds and the controller is still
 * alive, it adds a FeaturesHistoricalMessagesController as its child. If connecting throws, the
 * error is logged and no child is created.
 */
using System;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.IxtalorMessaging;
using Ioc;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Features.IxtalorMessaging
{
    public class IxtalorMessagingController : ControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(IxtalorMessagingController), BB.Logging.LogCategory.Ixtalor);

        private readonly IIxtalorMessagingListener _listener;
        private readonly ServerSession _serverSession;
        private readonly ICreateControllerCommand _createControllerCommand;

        public IxtalorMessagingController(
            IIxtalorMessagingListener listener,
            ServerSession serverSession,
            ICreateControllerCommand createControllerCommand)
        {
            _listener = listener;
            _serverSession = serverSession;
            _createControllerCommand = createControllerCommand;
        }
    
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {}

        protected override void OnStart()
        {
            Connect();
        }

        protected override void OnStop()
        {
            // DisconnectAsync is started but not awaited, so OnStop returns before the disconnect
            // completes.
            _listener.DisconnectAsync();
        }

        protected override void OnDispose()
        {}

        /// <summary>
        /// Runs as async void from OnStart, so no caller can observe its exceptions; ConnectAsync
        /// failures are therefore caught and logged here.
        /// </summary>
        private async void Connect()
        {
            try
            {
                await _listener.ConnectAsync(_serverSession.SessionId, StopToken);
            }
            catch (Exception e)
            {
                Log.Error("Ixtalor messaging connection failed", e);
                return;
            }
            
            // The controller may have been stopped or disposed during the await, so the child is
            // created only if it is still alive.
            if (IsControllerDead)
            {
                return;
            }
            
            _createControllerCommand.CreateAndAddController<FeaturesHistoricalMessagesController>(this);
        }
    }
}
