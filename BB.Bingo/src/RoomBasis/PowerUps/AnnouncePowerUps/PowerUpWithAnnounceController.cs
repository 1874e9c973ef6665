/*
 * Runs a power-up that is announced on screen. On start it releases the charged power-up and sends
 * a cards update for its type. It then shows the announcer view T and reports success once that
 * announcer's task finishes.
 */
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Features.Announcer;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using Monosyne;

namespace BB.Bingo.RoomBasis.PowerUps.AnnouncePowerUps
{
    internal class PowerUpWithAnnounceController<T> : PowerUpControllerBase where T : IContentViewWithResult<Unit>
    {
        private readonly IShowAnnouncerCommand _showAnnouncerCommand;

        public PowerUpWithAnnounceController(
            IBingoSession bingoSession,
            IShowAnnouncerCommand showAnnouncerCommand,
            BingoEventAggregator eventAggregator,
            IBingoCardsCommunicationService bingoCardsCommunicationService,
            PowerUpControllerParameters parameters)
            : base(bingoSession, eventAggregator, bingoCardsCommunicationService, parameters)
        {
            _showAnnouncerCommand = showAnnouncerCommand;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// OnStart overrides a void method, so the work runs as async void and the outcome is
        /// reported through Complete rather than a returned task.
        /// </summary>
        protected override async void OnStart()
        {
            base.OnStart();

            // The release and the cards update are issued before the announcer is shown, so they
            // do not wait on its animation.
            Charger.ReleasePowerUp();
            SendCardsUpdateRequest(new PowerUpDataModel(Type));

            await _showAnnouncerCommand.ExecuteAsync<T>(this);

            // No failure result is reported here; success is reported after the announcer's task
            // completes.
            Complete(new PowerUpControllerResult(Type, PowerUpResulType.Success));
        }
    }
}
