/*
 * Horse race sound player that adds per-puddle movement sound start and stop, and is disposable.
 */
using BB.Bingo.Common.Sounds;
using System;

namespace BB.Bingo.RoomModules.HorseRace.Common
{
    interface IHorseRaceSoundPlayer: IBingoSoundPlayer, IDisposable
    {
        void PlayUserParticipantMovementSound(int puddle);
        void StopUserParticipantMovementSound(int puddle);
    }
}
