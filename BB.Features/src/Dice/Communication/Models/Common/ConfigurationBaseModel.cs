/*
 * Shared base for the per-game configuration models. It stores the booster promo flag, a
 * configuration hash, the mission and side-mission lists, the board, and the event reward data.
 * All of these are set once by the protected constructor.
 */
using System.Collections.Generic;
using BB.Features.Dice.Communication.Models.GetData;

namespace BB.Features.Dice.Communication.Models.Common
{
    public abstract class ConfigurationBaseModel
    {
        public readonly bool ShowBoosterPromoIndication;
        public readonly string ConfigurationHash;
        /// <summary>
        /// Missions is the only member with a public setter, so it can be replaced after
        /// construction; every other member stays read-only.
        /// </summary>
        public IReadOnlyList<MissionConfigurationModel> Missions { get; set; }
        public readonly DiceEventDataModel DiceEventData;
        public readonly BoardModel Board;
        public readonly IReadOnlyList<SideMissionConfigurationModel> SideMissions;

        /// <summary>
        /// Arguments are stored exactly as given, with no null or empty checks.
        /// </summary>
        protected ConfigurationBaseModel(bool showBoosterPromoIndication,
            string configurationHash,
            IReadOnlyList<MissionConfigurationModel> missions,
            BoardModel board,
            DiceEventDataModel diceEventData,
            IReadOnlyList<SideMissionConfigurationModel> sideMissions)
        {
            this.ShowBoosterPromoIndication = showBoosterPromoIndication;
            this.ConfigurationHash = configurationHash;
            Missions = missions;
            this. Board = board;
            this.DiceEventData = diceEventData;
            this.SideMissions = sideMissions;
        }
    }
}
