/*
 * Runs the super charger power-up in a single pass as soon as it starts. It sends a cards update
 * request carrying this power-up's type, then has Charger release the power-up and turn on the
 * super charger, and plays a sound. It then reports success at once, so the controller never waits
 * on later input. Fast initialization is always reported as true.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Features.PowerUps.Models;

namespace BB.Bingo.RoomModules.SuperCharger.PowerUp
{
    internal class SuperChargerPowerUpController : PowerUpControllerBase
    {
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;

        public override bool HasFastInitialization => true;

        public SuperChargerPowerUpController(IBingoSession bingoSession, BingoEventAggregator eventAggregator,
            PowerUpControllerParameters parameters, IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            IBingoCardsCommunicationService bingoCardsCommunicationService
        ) : base(bingoSession, eventAggregator, bingoCardsCommunicationService, parameters)
        {
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
        }

        protected override void OnStart()
        {
            base.OnStart();

            SendCardsUpdateRequest(new PowerUpDataModel(Type));
            Charger.ReleasePowerUp();
            Charger.ActivateSuperCharger();
            _bingoRoomSoundsPlayer.PlaySound("mc_sfxDoubleExperience", false, false, false);
            // Complete comes last, so an exception in any earlier step skips the success report.
            Complete(new PowerUpControllerResult(Type, PowerUpResulType.Success));
        }
    }
}
