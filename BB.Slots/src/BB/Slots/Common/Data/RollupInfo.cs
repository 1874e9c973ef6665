/*
 * Chooses the length and sound of a win rollup by comparing a win factor with the machine's win
 * meter thresholds.
 */
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Data
{
    public class RollupInfo
    {
        public readonly float Duration;
        public readonly string SoundName;

        private const int ShortDuration = 1000;
        private const int MediumDuration = 2000;
        private const int LongDuration = 5000;

        private const string ShortSoundName = "win_rollup_small";
        private const string MediumSoundName = "win_rollup_medium";
        private const string LongSoundName = "win_rollup_long";

        private RollupInfo(float duration, string soundName)
        {
            Duration = duration;
            SoundName = soundName;
        }

        /// <summary>
        /// Thresholds are checked from highest to lowest and the first one met decides. With big,
        /// mega and epic thresholds of 5, 10 and 20, a factor of 12 yields the medium pair. Factors
        /// below the big win threshold get the same short duration and sound as big wins.
        /// </summary>
        public static RollupInfo GetInfo(float winFactor, MachineInfoModel machineInfo)
        {
            if (winFactor >= machineInfo.EpicWinMeterScale)
                return new RollupInfo(LongDuration, LongSoundName);

            if (winFactor >= machineInfo.MegaWinMeterScale)
                return new RollupInfo(MediumDuration, MediumSoundName);
            
            if (winFactor >= machineInfo.BigWinMeterScale)
                return new RollupInfo(ShortDuration, ShortSoundName);

            return new RollupInfo(ShortDuration, ShortSoundName);
        }
    }
}
