/*
 * Converts a V2 progressive info model into UnifiedProgressiveData and attaches overlay data from
 * a V2 frame. Extraction builds one quest per info quest. It builds labels from one of two sources
 * or leaves them empty, and it creates collection completion data only for a rewarded achievement.
 * AppendFrameData then sets OverlayData on the result. After extraction, Quests and Labels are
 * never null, which Clone relies on.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Data;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Utils;
using Core.Utils;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data
{
    /// <summary>
    /// Utility class for converting progressive data to a unified progressive data model
    /// </summary>
    internal static class ProgressiveDataUtils
    {
        public static UnifiedProgressiveData ExtractProgressiveData(IPersonalProgressiveV2Info info)
        {
            var progressiveData = new UnifiedProgressiveData();
            // Level is compared to quest labels as text. For example, Level 3 gives "3", and only
            // a quest labelled "3" gets MatchesLevel.
            var levelTag = info.Level.ToString();

            var quests = new UnifiedProgressiveQuestData[info.Quests.Length];
            progressiveData.Quests = quests;

            progressiveData.Level = info.Level;
            for (var i = 0; i < info.Quests.Length; i++)
            {
                var quest = info.Quests[i];
                // Index records the quest's position in the info array, so quest order is kept.
                var questData = new UnifiedProgressiveQuestData
                {
                    Index = i,
                    Current = quest.Value,
                    Goal = quest.Goal,
                    Tag = quest.Label,
                    MatchesLevel = quest.Label == levelTag
                };

                questData.Tag = quest.Label;

                quests[i] = questData;
            }

            if (!info.Labels.IsNullOrEmpty())
            {
                // Labels maps keys to tag collections. All tags are flattened and deduplicated, so
                // a tag listed under two keys yields one label, in first-seen order.
                var tags = info.Labels.Values.SelectMany(v => v).Distinct().ToArray();

                var labels = new UnifiedProgressiveLabelData[tags.Length];
                progressiveData.Labels = labels;

                for (var i = 0; i < tags.Length; i++)
                {
                    var tag = tags[i];
                    // Tags without a reward get 0, and tags without reset values get an empty
                    // array, so every label has the non-null ResetValues that Clone needs.
                    var baseReward = info.Rewards.TryGetValue(tag, out var reward) ? reward : 0;
                    var resetValues = info.ResetValues.TryGetValue(tag, out var resets) ? resets : Array<int>.Empty;

                    labels[i] = new UnifiedProgressiveLabelData
                    {
                        Id = tag,
                        BaseReward = baseReward,
                        ResetValues = resetValues
                    };
                }
            }
            else if (!info.Rewards.IsNullOrEmpty())
            {
                // With no label map, each reward entry becomes a label with no reset values, in
                // the dictionary's enumeration order.
                var labels = new List<UnifiedProgressiveLabelData>(info.Rewards.Count);

                foreach (var rewardKvp in info.Rewards)
                {
                    var tag = rewardKvp.Key;
                    var baseReward = rewardKvp.Value;

                    var label = new UnifiedProgressiveLabelData
                    {
                        Id = tag, BaseReward = baseReward, ResetValues = Array<int>.Empty
                    };

                    labels.Add(label);
                }

                progressiveData.Labels = labels.ToArray();
            }
            else
            {
                // When neither source is present, an empty array keeps Labels non-null.
                progressiveData.Labels = Array<UnifiedProgressiveLabelData>.Empty;
            }

            if (!info.Rewards.IsNullOrEmpty())
            {
                // Only the first achievement is considered, and only if it has a reward entry;
                // otherwise CollectionData stays null.
                var hasAchievement = !info.Achievements.IsNullOrEmpty() && info.Rewards.ContainsKey(info.Achievements.First());

                if (hasAchievement)
                {
                    var achievementLabel = info.Achievements.First();
                    var completionReward = info.Rewards[achievementLabel];
                    var resetCompletionReward = 0;

                    if (!info.ResetValues.IsNullOrEmpty() &&
                        info.ResetValues.TryGetValue(achievementLabel, out var resets) &&
                        !resets.IsNullOrEmpty())
                    {
                        // Only the first reset value is added. Reward 500 with resets [200, 300]
                        // gives CompletionReward 700 and ResetCompletionReward 200; without resets
                        // the result is 500 and 0.
                        resetCompletionReward = resets.First();
                        completionReward += resetCompletionReward;
                    }

                    progressiveData.CollectionData = new CityCollectionProgressData
                    {
                        CompletionReward = completionReward,
                        ResetCompletionReward = resetCompletionReward
                    };
                }
            }

            return progressiveData;
        }

        /// <summary>
        /// Appends the frame data to the progressive data.
        /// </summary>
        /// <param name="data">The progressive data to which the frame data will be appended.</param>
        /// <param name="frame">The frame data to append to the progressive data.</param>
        public static void AppendFrameData(this UnifiedProgressiveData data, PersonalProgressiveV2FrameModel frame)
        {
            // OverlayData is replaced even for a null frame. That case yields zeros and empty
            // arrays, so HasOverlay is false.
            var overlayData = new UnifiedProgressiveOverlayData();

            if (frame != null)
            {
                // Each overlay reel becomes one OverlayInfo, built from its reel id, cell group
                // id, stop index and cell group shift, in the same order.
                overlayData.OverlayInfo = frame.HasOverlayReels
                    ? frame.OverlayReels
                        .Select(reel => new OverlayInfo(reel.ReelId, reel.CellGroupId, reel.StopIndex, reel.CellGroupShift))
                        .ToArray(frame.OverlayReels.Length)
                    : Array<OverlayInfo>.Empty;

                overlayData.SymbolId = frame.SymbolId;

                overlayData.CoinValue = frame.CoinValue;

                overlayData.OverlaySymbolsCount = frame.OverlayBonusSymbolsCount;

                // A null or empty covered-symbols array is normalized to the shared empty array.
                overlayData.CoveredSymbols = frame.CoveredSymbols.IsNullOrEmpty()
                    ? Array<CoveredSymbolModel>.Empty
                    : frame.CoveredSymbols;
            }

            data.OverlayData = overlayData;
        }
    }
}
