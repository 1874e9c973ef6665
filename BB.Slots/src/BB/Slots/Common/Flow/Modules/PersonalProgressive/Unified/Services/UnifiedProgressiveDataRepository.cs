/*
 * Keeps the current and previous snapshots of the unified progressive state, fed either from spin
 * results or from the slot model's player state. Each Collect first saves a clone of the current
 * snapshot as the previous one. It then either seeds both snapshots from the incoming data or
 * merges that data into the current snapshot, flagging the quests and labels that changed. After
 * the merge it derives IsProgressiveLevelChanged and IsCounterDecreased. Readers receive clones
 * with each label's ActualReward computed for a bet index. Collection reward changes are raised
 * through CityCollectionProgressUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.Common.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Utils;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
    internal class UnifiedProgressiveDataRepository : IUnifiedProgressiveDataProvider, IPersonalProgressiveDataProvider,
        ISpinDataUpdateCollector, ISlotDataUpdateCollector, ICityCollectionProgressDataRepository, ICityCollectionAchievementManager
    {
        /// <summary>
        /// Merged state, mutated in place by UpdateCurrentData; null until the first Collect.
        /// </summary>
        private UnifiedProgressiveData _currentData;
        /// <summary>
        /// Clone of _currentData taken just before the latest merge; on the first Collect it
        /// matches the current snapshot.
        /// </summary>
        private UnifiedProgressiveData _previousData;

        /// <summary>
        /// Starts with an empty handler, so it can be invoked without a null check.
        /// </summary>
        public event Action<int> CityCollectionProgressUpdated = _ => { };

        /// <summary>
        /// Reports 0 before any data has been collected.
        /// </summary>
        public int PersonalProgressLevel => _currentData?.Level ?? 0;

        public bool IsCounterDecreased { get; private set; }

        public bool IsProgressiveLevelChanged { get; private set; }

        public UnifiedProgressiveData GetCurrentData(int apparatusId, int betIndex)
        {
            return GetDataInternal(_currentData, betIndex);
        }

        public UnifiedProgressiveData GetPreviousData(int apparatusId, int betIndex)
        {
            return GetDataInternal(_previousData, betIndex);
        }

        public void Collect(IReadOnlyList<IFlowProcessorData> spinData)
        {
            var data = spinData.GetFirstOfTypeOrDefault<UnifiedProgressiveData>();

            if (data != null)
            {
                // The clone is taken before the merge because UpdateCurrentData mutates
                // _currentData in place. Without it, the previous snapshot would share the same
                // object.
                _previousData = _currentData?.Clone();

                // On the first data, both snapshots are seeded from separate clones. The level
                // comparison then yields false, unless the incoming data is flagged IsReset.
                if (_currentData == null)
                {
                    _currentData = data.Clone();
                    _previousData = data.Clone();
                }
                else
                {
                    UpdateCurrentData(data);
                }

                // For example, a previous Level of 2 and a merged Level of 3 give true; so does an
                // unchanged level when IsReset is set.
                IsProgressiveLevelChanged = _previousData.Level != _currentData.Level || _currentData.IsReset;
                IsCounterDecreased = _currentData.IsCounterDecreased;
            }
        }

        public void Collect(SlotCityModel slotModel)
        {
            if (!slotModel.PlayerState.HasPersonalProgressiveV2)
            {
                return;
            }

            var personalUnifiedProgressive =
                ProgressiveDataUtils.ExtractProgressiveData(slotModel.PlayerState.PersonalProgressiveV2);

            // Same snapshot handling as the spin-data Collect, fed instead by the model's personal
            // progressive state.
            _previousData = _currentData?.Clone();

            if (_currentData == null)
            {
                _currentData = personalUnifiedProgressive.Clone();
                _previousData = personalUnifiedProgressive.Clone();
            }
            else
            {
                UpdateCurrentData(personalUnifiedProgressive);
            }

            IsProgressiveLevelChanged = _previousData.Level != _currentData.Level || _currentData.IsReset;
            IsCounterDecreased = _currentData.IsCounterDecreased;
        }

        public bool TryGetCollectionReward(out int reward)
        {
            // Succeeds only while collection data is present, and reports its CompletionReward.
            if (_currentData.CollectionData is {} collectionData)
            {
                reward = collectionData.CompletionReward;
                return true;
            }
        
            reward = 0;
            return false;
        }

        public void Reset()
        {
            // Raises the event with ResetCompletionReward; does nothing when no collection data is
            // held.
            if (_currentData.CollectionData != null)
            {
                CityCollectionProgressUpdated(_currentData.CollectionData.ResetCompletionReward);
            }
        }
        
        private void UpdateCurrentData(UnifiedProgressiveData update)
        {
            // Level and WinInfo are always overwritten by the update.
            _currentData.Level = update.Level;
            _currentData.WinInfo = update.WinInfo;

            // Update flags are cleared first, so only items changed by this update carry
            // IsUpdated. Otherwise stale flags would make the builders animate them again.
            foreach (var quest in _currentData.Quests)
            {
                quest.IsUpdated = false;
            }

            foreach (var label in _currentData.Labels)
            {
                label.IsUpdated = false;
            }
            
            // Existing collection data is kept when the update carries none.
            if (update.CollectionData != null)
            {
                _currentData.CollectionData = update.CollectionData;
            }
            
            // Raised on every merge while collection data exists, even if the reward did not
            // change.
            if (TryGetCollectionReward(out var reward))
            {
                CityCollectionProgressUpdated(reward);
            }
            
            // Labels are merged inside this branch too, so an update without quests leaves the
            // labels as they were.
            if (!update.Quests.IsNullOrEmpty())
            {
                foreach (var quest in update.Quests)
                {
                    // Quests are matched by Tag; tags unknown to the current snapshot are ignored,
                    // so an update never adds quests.
                    var currentQuest = _currentData.Quests.FirstOrDefault(q => q.Tag == quest.Tag);

                    if (currentQuest != null)
                    {
                        // For example, current 7 and incoming 2 give IsReset true and IsUpdated
                        // true; incoming 7 with the same Goal gives neither.
                        currentQuest.IsReset = quest.Current < currentQuest.Current;
                        currentQuest.IsUpdated = currentQuest.Current != quest.Current || currentQuest.Goal != quest.Goal;
                        currentQuest.Current = quest.Current;
                        currentQuest.Goal = quest.Goal;
                    }
                }

                foreach (var label in update.Labels)
                {
                    var currentLabel = _currentData.Labels.FirstOrDefault(l => l.Id == label.Id);

                    if (currentLabel != null)
                    {
                        currentLabel.IsUpdated = currentLabel.BaseReward != label.BaseReward;
                        // A BaseReward that drops from 500 to 300 marks the label both updated and
                        // decreased.
                        currentLabel.IsDecreased = currentLabel.BaseReward > label.BaseReward;
                        currentLabel.BaseReward = label.BaseReward;

                        // ResetValues are replaced only when the update supplies them. They are
                        // compared element by element, so an equal array does not set IsUpdated.
                        if (!label.ResetValues.IsNullOrEmpty())
                        {
                            var resetValues = label.ResetValues.ToArray();
                            currentLabel.IsUpdated |= !currentLabel.ResetValues.SequenceEqual(resetValues);
                            currentLabel.ResetValues = resetValues;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works on a clone, so stored snapshots never carry ActualReward changes. The bet index is
        /// one-based here: BaseReward 1000 with ResetValues [50, 100, 200] and betIndex 2 gives an
        /// ActualReward of 1100.
        /// </summary>
        private static UnifiedProgressiveData GetDataInternal(UnifiedProgressiveData data, int betIndex)
        {
            var processedData = data.Clone();

            foreach (var label in processedData.Labels)
            {
                label.ActualReward = label.BaseReward + label.ResetValues[betIndex - 1];
            }

            return processedData;
        }
    }
}
