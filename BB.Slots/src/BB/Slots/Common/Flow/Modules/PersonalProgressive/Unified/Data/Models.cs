/*
 * Holds the progressive state handed between processors and flow nodes: a level, per-quest
 * progress, reward labels, optional collection completion data, win info and reel overlay data.
 * The aggregate flags are derived from the quest and label arrays. Clone produces a copy whose
 * quest and label entries are new objects, while referenced models stay shared.
 */
using System.Linq;
using BB.Features.Feed.Model;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Data;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Utils;
using Core.Utils;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data
{
    /// <summary>
    /// Unified Progressive Data
    /// </summary>
    internal class UnifiedProgressiveData : IFlowProcessorData
    {
        public int Level;

        public UnifiedProgressiveQuestData[] Quests;

        public UnifiedProgressiveLabelData[] Labels;

        public CityCollectionProgressData CollectionData;

        public WinningJackpotInfo WinInfo;

        public UnifiedProgressiveOverlayData OverlayData;

        /// <summary>
        /// All on an empty array is true, so no quests counts as both filled and reset, while
        /// IsCounterDecreased is false for no labels. Each flag throws if its array is null.
        /// </summary>
        public bool IsFilled => Quests.All(q => q.IsFilled);

        public bool IsCounterDecreased => Labels.Any(q => q.IsDecreased);

        public bool IsReset => Quests.All(q => q.IsReset);

        /// <summary>
        /// Quests and labels are deep-copied, but WinInfo is shared. Clone expects non-null Quests
        /// and Labels, while CollectionData and OverlayData may be null.
        /// </summary>
        public UnifiedProgressiveData Clone()
        {
            var cloned = new UnifiedProgressiveData
            {
                WinInfo = WinInfo,
                Level = Level,
                Quests = Quests.Select(q => q.Clone()).ToArray(),
                Labels = Labels.Select(l => l.Clone()).ToArray(),
                CollectionData = CollectionData?.Clone(),
                OverlayData = OverlayData?.Clone()
            };

            return cloned;
        }
    }

    /// <summary>
    /// Unified Progressive label data
    /// </summary>
    public class UnifiedProgressiveLabelData
    {
        public string Id;

        public int BaseReward;

        public int ActualReward;

        public int[] ResetValues;

        public bool IsUpdated;

        public bool IsDecreased;

        public UnifiedProgressiveLabelData Clone()
        {
            // ResetValues is copied into a new array, so it must be non-null; an empty array is
            // enough.
            var cloned = new UnifiedProgressiveLabelData
            {
                Id = Id,
                ResetValues = ResetValues.ToArray(),
                BaseReward = BaseReward,
                ActualReward = ActualReward,
                IsUpdated = IsUpdated,
                IsDecreased = IsDecreased
            };

            return cloned;
        }
    }

    /// <summary>
    /// Unified Progressive overlay data
    /// </summary>
    public class UnifiedProgressiveOverlayData
    {
        public int SymbolId;
        public int CoinValue;
        public int OverlaySymbolsCount;
        public OverlayInfo[] OverlayInfo;
        public CoveredSymbolModel[] CoveredSymbols;

        /// <summary>
        /// The constructor's empty default makes HasOverlay false until overlay reels are assigned.
        /// </summary>
        public bool HasOverlay => !OverlayInfo.IsNullOrEmpty();

        public UnifiedProgressiveOverlayData()
        {
            OverlayInfo = Array<OverlayInfo>.Empty;
            CoveredSymbols = Array<CoveredSymbolModel>.Empty;
        }

        /// <summary>
        /// Unlike the label clone, this shares the OverlayInfo and CoveredSymbols arrays with the
        /// copy instead of copying them.
        /// </summary>
        public UnifiedProgressiveOverlayData Clone()
        {
            var cloned = new UnifiedProgressiveOverlayData
            {
                SymbolId = SymbolId,
                CoinValue = CoinValue,
                OverlaySymbolsCount = OverlaySymbolsCount,
                OverlayInfo = OverlayInfo,
                CoveredSymbols = CoveredSymbols
            };

            return cloned;
        }
    }

    /// <summary>
    /// Unified Progressive quest data
    /// </summary>
    public class UnifiedProgressiveQuestData
    {
        public int Index;

        public int ApparatusId;

        public string Tag;

        public int Current;

        public int Goal;

        /// <summary>
        /// Set when the quest's tag equals the level number written as text; see
        /// ExtractProgressiveData.
        /// </summary>
        public bool MatchesLevel;

        /// <summary>
        /// Goal is inclusive: Current 5 with Goal 5 is filled, and a Goal of 0 or less makes a
        /// quest filled from the start.
        /// </summary>
        public bool IsFilled => Current >= Goal;

        public bool IsUpdated;

        public bool IsReset { get; set; }

        public bool IsWinning;

        public int WinAmount;

        public FeedpostModel SharingData;

        /// <summary>
        /// SharingData is shared by reference. IsFilled is not stored, since it is recomputed from
        /// Current and Goal.
        /// </summary>
        public UnifiedProgressiveQuestData Clone()
        {
            var cloned = new UnifiedProgressiveQuestData
            {
                ApparatusId = ApparatusId,
                Index = Index,
                Tag = Tag,
                Goal = Goal,
                Current = Current,
                WinAmount = WinAmount,
                SharingData = SharingData,
                IsUpdated = IsUpdated,
                IsWinning = IsWinning,
                MatchesLevel = MatchesLevel,
                IsReset = IsReset
            };

            return cloned;
        }
    }
}
