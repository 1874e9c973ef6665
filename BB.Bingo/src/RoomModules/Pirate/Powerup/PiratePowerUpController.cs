/*
 * Runs the Pirate power-up: on start it releases the charger, asks for a cards update tagged with
 * the Pirate type, and plays a one-shot effect on the power-up badge view taken from the room
 * layout. It then completes with a success result. The effect view comes from the injected views
 * factory and is a child of the badge only while its show animation plays; after that it is
 * removed and its node disposed.
 */
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views;
using BB.Bingo.RoomModules.Pirate.Common;
using BB.Bingo.RoomModules.Pirate.Powerup.Views;
using BB.Features.PowerUps.Models;
using BB.Controllers;
using Core;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.Pirate.Powerup
{
    internal class PiratePowerUpController : PowerUpControllerBase
    {
        private readonly IPirateViewsFactory _pirateViewsFactory;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;

        public PiratePowerUpController(
            IBingoSession bingoSession,
            BingoEventAggregator eventAggregator,
            PowerUpControllerParameters parameters,
            IBingoCardsCommunicationService bingoCardsCommunicationService,
            IPirateViewsFactory pirateViewsFactory,
            IBingoRoomLayoutView bingoRoomLayoutView
        ) : base(bingoSession, eventAggregator, bingoCardsCommunicationService, parameters)
        {
            _pirateViewsFactory = pirateViewsFactory;
            _bingoRoomLayoutView = bingoRoomLayoutView;
        }

        /// <summary>
        /// Being async void, this cannot be awaited by whoever starts it. The end of the power-up
        /// is signalled only by the Complete call at the bottom.
        /// </summary>
        protected override async void OnStart()
        {
            base.OnStart();
            
            Charger.ReleasePowerUp();
            SendCardsUpdateRequest(new PowerUpDataModel(PowerUpType.Pirate));
            var result = await _pirateViewsFactory.CreatePowerUpBarEffectViewAsync(StopToken);
            // When creating the effect view did not complete, the effect is skipped, but Complete
            // still reports Success.
            if (result.IsCompleted)
            {
                var effectView = result.Result!;
                var powerUpView = _bingoRoomLayoutView.GetView<IPowerUpBadgeView>()!;
                ((IContentView)powerUpView).AddChild(effectView);

                // Removal waits for the show animation to finish, so the node is not disposed
                // while it plays.
                await effectView.ShowAsync();
                
                ((IContentView) powerUpView).RemoveChild(effectView, ComponentRemoveMode.WithNodeDispose);
            }

            Complete(new PowerUpControllerResult(PowerUpType.Pirate, PowerUpResulType.Success));
        }
    }
}
