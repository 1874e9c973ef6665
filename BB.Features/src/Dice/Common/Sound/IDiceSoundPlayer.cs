/*
 * Extends music playback with a sound for the points meter increasing.
 */
using BB.Features.Infra.Coordinators;

namespace BB.Features.Dice.Common.Sound
{
    internal interface IDiceSoundPlayer : IMusicPlayback
    {
        void PlayPointMeterIncreaseSound();
    }
}
