/*
 * Extends the shared announce controller for double XP with a sound cue. While started, it listens
 * to the Charger's state changes and plays the mc_sfxDoubleExperience sound whenever the power-up
 * enters the Charged state. All other behaviour comes from PowerUpWithAnnounceController bound to
 * IDoubleXpPopup.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.Room.Modules.Features.Announcer;
using BB.Bingo.RoomBasis.PowerUps.AnnouncePowerUps;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Features.PowerUps.Models;

namespace BB.Bingo.RoomModules.DoubleXp.PowerUp
{
	internal class DoubleXpPopupPowerUpController : PowerUpWithAnnounceController<IDoubleXpPopup>
	{
		public DoubleXpPopupPowerUpController(IBingoSession bingoSession
			, IShowAnnouncerCommand showAnnouncerCommand
			, BingoEventAggregator eventAggregator
			, IBingoCardsCommunicationService bingoCardsCommunicationService
			, PowerUpControllerParameters parameters
			, IBingoRoomSoundsPlayer bingoRoomSoundsPlayer)
			: base(bingoSession, showAnnouncerCommand, eventAggregator, bingoCardsCommunicationService, parameters)
		{
			_bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
		}

		protected override void OnStart()
		{
			base.OnStart();
			Charger.StateChanged += OnChargerStateChanged;
		}

		protected override void OnStop()
		{
			// Mirrors the subscription in OnStart, so each start and stop cycle attaches and
			// removes the handler exactly once.
			Charger.StateChanged -= OnChargerStateChanged;
			base.OnStop();
		}

		protected void OnChargerStateChanged(PowerUpState from, PowerUpState to)
		{
			// Only a transition into Charged plays the sound; the previous state is ignored.
			if (to == PowerUpState.Charged)
			{
				_bingoRoomSoundsPlayer.PlaySound("mc_sfxDoubleExperience", false, false, false);
			}
		}

		private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
	}
}
