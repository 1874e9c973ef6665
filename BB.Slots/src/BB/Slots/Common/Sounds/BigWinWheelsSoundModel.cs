/*
 * Maps big win wheel events to sound names and resolves them through the base class cache, so a
 * repeated name returns the same sound object. Spin and lock sounds are numbered by index, and
 * special wins use the win type's integer value.
 */
using BB.Features.Feed.Model;

namespace BB.Slots.Common.Sounds
{
    internal class BigWinWheelsSoundModel : SoundModelBase, IBigWinWheelsSoundModel
    {
        public ISlotSound GetBigWinWheelsMusic()
        {
            return GetCachedOrCreateSound("bww_music");
        }

        public ISlotSound GetBigWinWheelsSpinSound(int index)
        {
            return GetCachedOrCreateSound($"bww_spin_{index}");
        }

        public ISlotSound GetBigWinWheelsLockSound(int index)
        {
            return GetCachedOrCreateSound($"bww_lock_{index}");
        }

        public ISlotSound GetBigWinWheelsRewardSound()
        {
            return GetCachedOrCreateSound($"bww_reward");
        }

        public ISlotSound GetSpecialWinSound(BigWinType winType)
        {
            // The enum is cast to int, so the name carries the member's number (for example
            // "special_win_2"), not its name.
            return GetCachedOrCreateSound($"special_win_{(int) winType}");
        }
    }
}
