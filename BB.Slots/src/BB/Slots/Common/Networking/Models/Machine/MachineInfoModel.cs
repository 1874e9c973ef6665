/*
 * Holds machine-wide metadata: name and version strings, exclusivity and high-roller flags, bet
 * limits, payline count, win meter scales and the fixed-bet setup.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class MachineInfoModel
    {
        public string Name;
        public string VersionHash;
        public string Version;
        public bool IsRotelleExclusive;
        public bool IsHighRoller;
        public int ShowRecentWinners;
        public int SendRecentWinners;
        public string XpMultiplier;
        public int MaxBet;
        public int PaylineCount;
        public float BigWinMeterScale;
        public float MegaWinMeterScale;
        public float EpicWinMeterScale;
        public int FixedBet;
        public int FixedBetBase;
        public string FixedBetText;
        /// <summary>
        /// A FixedBet of zero or below means no fixed bet; for example, FixedBet 500 gives true.
        /// </summary>
        public bool HasFixedBet => FixedBet > 0;
    }
}
