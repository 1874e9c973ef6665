/*
 * Sound lookup contract for the big win wheels. Initialize receives a shared and a slot sound
 * container. The getters then return ISlotSound instances for the music, per-index spin and lock
 * sounds, the reward sound, and one sound per BigWinType.
 */
using BB.Features.Feed.Model;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Sounds
{
    public interface IBigWinWheelsSoundModel
    {
        void Initialize(ContainerNode sharedSounds, ContainerNode slotSounds);

        ISlotSound GetBigWinWheelsMusic();
        ISlotSound GetBigWinWheelsSpinSound(int index);
        ISlotSound GetBigWinWheelsLockSound(int index);
        ISlotSound GetBigWinWheelsRewardSound();
        ISlotSound GetSpecialWinSound(BigWinType winType);
    }
}
