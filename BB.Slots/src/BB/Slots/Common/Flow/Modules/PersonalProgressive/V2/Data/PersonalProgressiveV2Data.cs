/*
 * Holds one snapshot of personal progressive state that arrives with new spin data. Most fields
 * are readonly and set once by the constructor, while Quests and ResetValues stay assignable
 * afterwards. As an IFlowProcessorData it travels among the flow data, and the flow nodes fetch it
 * by type.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.Machine;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Data
{
    public class PersonalProgressiveV2Data : IFlowProcessorData
    {
        public readonly int Goal;
        public readonly int CurrentValue;
        public readonly int Level;
        public readonly int SymbolId;
        public readonly int CoinValue;
        /// <summary>
        /// The remove node uses this as the number of grid symbols to animate into the meter; zero
        /// skips the fly and fill animations.
        /// </summary>
        public readonly int OverlaySymbolsCount;
        /// <summary>
        /// Only CoinValue's absolute value is used, as the number of fly items per symbol when
        /// multiple items are enabled.
        /// </summary>
        public readonly Dictionary<string, int> Rewards;
        public readonly OverlayInfo[] OverlayInfo;
        public readonly CoveredSymbolModel[] CoveredSymbols;
        /// <summary>
        /// Null means no jackpot was won; otherwise the remove node shows the jackpot by Index and
        /// passes Amount and SharingData to the win handler.
        /// </summary>
        public readonly WinningJackpotInfo WinningJackpot;
        public readonly string[] Achievements;
        public PersonalProgressiveQuestModel[] Quests;
        public Dictionary<string, int[]> ResetValues;

        /// <summary>
        /// Arguments are positional and mostly int, with level before goal and currentValue, so
        /// swapping two of them still compiles but silently mixes the values.
        /// </summary>
        public PersonalProgressiveV2Data(int level, int goal, int currentValue, int symbolId, int coinValue, int overlaySymbolsCount,
                                        Dictionary<string, int> rewards, OverlayInfo[] overlayInfo, CoveredSymbolModel[] coveredSymbols, 
                                        PersonalProgressiveQuestModel[] quests, Dictionary<string, int[]> resetValues, WinningJackpotInfo winningJackpot, string[] achievements)
        {
            Level = level;
            SymbolId = symbolId;
            CoinValue = coinValue;
            OverlaySymbolsCount = overlaySymbolsCount;
            Rewards = rewards;
            OverlayInfo = overlayInfo;
            CoveredSymbols = coveredSymbols;
            Goal = goal;
            CurrentValue = currentValue;
            Quests = quests;
            ResetValues = resetValues;
            WinningJackpot = winningJackpot;
            Achievements = achievements;
        }
    }
}
