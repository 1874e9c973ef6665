/*
 * Holds machine-wide info: name and version strings, display flags stored as ints, bet limits,
 * payline count, win meter scales and fixed-bet settings.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class MachineInfoDto
    {
        public string name;
        public string versionHash;
        public string version;
        public int rotelleExclusive;
        public int highRoller;
        public int showRecentWinners;
        public int sendRecentWinners;
        /// <summary>
        /// Kept as a string, not a number.
        /// </summary>
        public string xpMultiplier;

        public int maxBet;
        public int paylineCount;
        public float bigWinMeterScale;
        public float megaWinMeterScale;
        public float epicWinMeterScale;
        public int fixedBet;
        public int fixedBetBase;
        public string fixedBetText;
    }
}
