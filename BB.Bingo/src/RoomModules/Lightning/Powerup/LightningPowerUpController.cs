/*
 * Runs the Lightning power-up once it starts. It calls base start logic, releases the charger, and
 * sends a cards update request that carries a Lightning power-up model. It then creates a bar
 * effect view with StopToken, plays it inside the room's power-up badge view, and reports a
 * Lightning Success result.
 */
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Bingo.RoomModules.Lightning.Powerup.Views;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Features.PowerUps.Models;

namespace BB.Bingo.RoomModules.Lightning.Powerup
{
    internal class LightningPowerUpController :
        PowerUpControllerBase
    {
        private readonly ILightningViewsFactory _lightningViewsFactory;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;

        public LightningPowerUpController(
            IBingoSession bingoSession,
            BingoEventAggregator eventAggregator,
            PowerUpControllerParameters parameters, 
            IBingoCardsCommunicationService bingoCardsCommunicationService, 
            ILightningViewsFactory lightningViewsFactory, 
            IBingoRoomLayoutView bingoRoomLayoutView) : base(
            bingoSession,
            eventAggregator,
            bingoCardsCommunicationService,
            parameters)
        {
            _lightningViewsFactory = lightningViewsFactory;
            _bingoRoomLayoutView = bingoRoomLayoutView;
        }

        /// <summary>
        /// OnStart returns to its caller at the first await, and the view creation, animation and
        /// Complete call run later as those tasks finish.
        /// </summary>
        protected override async void OnStart()
        {
            base.OnStart();

            Charger.ReleasePowerUp();

            // The update request is sent before the effect view is created, so it does not wait
            // for the animation.
            SendCardsUpdateRequest(new PowerUpDataModel(PowerUpType.Lightning));

            var result = await _lightningViewsFactory.CreatePowerUpBarEffectViewAsync(StopToken);
            // If creation did not complete, for example because StopToken was cancelled, no effect
            // is shown and control falls through to the same Success completion.
            if (result.IsCompleted)
            {
                var effectView = result.Result;
                var powerUpView = _bingoRoomLayoutView.GetView<IPowerUpBadgeView>();

                // The effect is attached to the badge only while the animation plays and is
                // removed right after ShowAsync finishes.
                powerUpView.AddChild(effectView);
                
                await effectView.ShowAsync();
                
                powerUpView.RemoveChild(effectView);
            }

            Complete(new PowerUpControllerResult(PowerUpType.Lightning, PowerUpResulType.Success));
        }
    }
}
