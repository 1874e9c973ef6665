/*
 * Child controller that initializes the game session provider for the given user and frame. It
 * completes with Unit, or cancels if initialization reports cancellation. Its token links the
 * caller's token with this controller's stop token, so either one stops the load.
 */
using System.Threading;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Inventory {
    public class InventoryLoadController : ControllerWithResultBase {
        public class Parameters {
            public string UserId;

            public int FrameId;

            public CancellationToken Token;
        }

        private readonly IGameSessionProvider _gameSessionProvider;

        private readonly Parameters _parameters;

        public override bool HasFastInitialization => true;

        public InventoryLoadController(IGameSessionProvider gameSessionProvider, Parameters parameters) {
            _gameSessionProvider = gameSessionProvider;
            _parameters = parameters;
        }

        protected override void OnInitialize() {
        }

        protected override async void OnStart() {
            using (CancellationTokenSource linkedToken = CancellationTokenSource.CreateLinkedTokenSource(_parameters.Token, StopToken)) {
                if ((await _gameSessionProvider.InitializeAsync(_parameters.UserId, _parameters.FrameId, ViewContext, linkedToken.Token)).IsCancelled) {
                    Cancel();
                } else {
                    Complete(Unit.Nothing);
                }
            }
        }

        protected override void OnStop() {
        }

        protected override void OnDispose() {
        }
    }
}
