/*
 * Declares internal adventure sound calls. It combines the shared dice sound player and the music
 * playback contracts and adds three parameterless play methods.
 */
using BB.Features.Dice.Common.Sound;
using BB.Features.Infra.Coordinators;

namespace BB.Features.Dice.Adventure.Sounds
{
    internal interface IAdventureSoundPlayer : IDiceSoundPlayer, IMusicPlayback
    {
        void PlayAppearUpdateProgressItemsSound();

        void PlayUpdateGoalProgressSound();

        void PlayChangeBoardSound();
    }
}
