/*
 * Holds the player's personal progressive V2 state and answers progress queries for nodes and
 * views. Collect(SlotCityModel) loads the state from the slot model and must run before any
 * progress query or reward lookup, because those read _slotModel or _progressiveData. Collect for
 * spin data then updates that state from each spin's PersonalProgressiveV2Data. Before every
 * update the current state is saved as _previousData, so GetPreviousProgress and
 * GetPersonalProgress can show before and after values. ProgressUpdated fires after every stored
 * update. CityCollectionProgressUpdated fires only after a spin yields a positive collection
 * reward.
 */
namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services
{
    using BB.Utils;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BB.Slots.Common.Data;
    using BB.Slots.Common.Networking.Models.Machine;
    using PersonalProgressive.Common.Services;

    internal class PersonalProgressiveV2DataRepository : IPersonalProgressiveV2DataRepository, ICityCollectionProgressDataRepository,
        BB.Slots.Common.Flow.Modules.Common.Services.ISpinDataUpdateCollector, BB.Slots.Common.Flow.Modules.Common.Services.ISlotDataUpdateCollector
    {
        /// <summary>
        /// Both events start with empty handlers, so Invoke needs no null check.
        /// </summary>
        public event Action ProgressUpdated = () => { };
        public event Action<int> CityCollectionProgressUpdated = a => { };

        private SlotCityModel _slotModel;

        public bool HasPersonalProgress => _progressiveData != null;

        public int PersonalProgressLevel => _level;
        public bool IsProgressiveLevelChanged { get; private set; }

        private PersonalProgressiveV2InfoModel _progressiveData = default;
        private PersonalProgressiveV2InfoModel _previousData = default;

        private int _level;

        public PersonalProgressV2 GetPersonalProgress(int apparatusId, int betIndex)
        {
            var personalProgressive = _progressiveData;
            return GetProgressInternal(apparatusId, betIndex, personalProgressive);
        }

        /// <summary>
        /// Before any spin has been collected, falls back to the player state in the slot model.
        /// </summary>
        public PersonalProgressV2 GetPreviousProgress(int apparatusId, int betIndex)
        {
            var personalProgressive = _previousData ?? _slotModel.PlayerState.PersonalProgressiveV2;
            return GetProgressInternal(apparatusId, betIndex, personalProgressive);
        }

        /// <summary>
        /// Reward entries come from CreateProgressRewards. Value and goal come from the flat fields
        /// when there are no quests; otherwise they come from the quest labelled with the level as
        /// text, or else the first quest.
        /// </summary>
        private PersonalProgressV2 GetProgressInternal(int apparatusId, int betIndex,
            PersonalProgressiveV2InfoModel personalProgressive)
        {
            var persistenceSettings = _slotModel.Machine.GetApparatus(apparatusId).Info.ClientBehavior
                .PersonalProgressiveSettings;
            var progress = CreateProgressRewards(betIndex, persistenceSettings);

            int currentValue;
            int goal;

            if (personalProgressive.Quests.Length == 0)
            {
                currentValue = personalProgressive.CurrentValue;
                goal = personalProgressive.Goal;
            }
            else
            {
                var levelKey = personalProgressive.Level.ToString();
                var quest = personalProgressive.Quests.FirstOrDefault(q => q.Label.Equals(levelKey));
                if (quest != null)
                {
                    currentValue = quest.Value;
                    goal = quest.Goal;
                }
                else
                {
                    currentValue = personalProgressive.Quests[0].Value;
                    goal = personalProgressive.Quests[0].Goal;
                }
            }

            return new PersonalProgressV2(personalProgressive.Level, currentValue, goal, progress,
                personalProgressive.Quests);
        }

        /// <summary>
        /// Chooses the reward label from the first achievement if Rewards has it, else the first
        /// Rewards entry. It then adds that label's first reset value and reports success only for
        /// a positive total. For example, with Rewards {"1":100,"2":500}, achievements ["2"] and
        /// ResetValues {"2":[50]}, the reward is 550 and the method returns true.
        /// </summary>
        public bool TryGetCollectionReward(out int reward)
        {
            if (_progressiveData != null && !_progressiveData.Rewards.IsNullOrEmpty())
            {
                var achievements = _progressiveData.Achievements;

                string label;
                if (achievements.IsNullOrEmpty() || !_progressiveData.Rewards.ContainsKey(achievements[0]))
                {
                    var pair = _progressiveData.Rewards.First();
                    reward = pair.Value;
                    label = pair.Key;
                }
                else
                {
                    label = achievements[0];
                    reward = _progressiveData.Rewards[label];
                }

                if (!_progressiveData.ResetValues.IsNullOrEmpty() &&
                    _progressiveData.ResetValues.TryGetValue(label, out var resetValues) && !resetValues.IsNullOrEmpty())
                {
                    reward += resetValues[0];
                }

                return reward > 0;
            }

            reward = 0;
            return false;
        }

        public void Collect(IReadOnlyList<BB.Slots.Common.Flow.Modules.Common.Processors.IFlowProcessorData> spinData)
        {
            var personalProgressiveData = spinData.GetFirstOfTypeOrDefault<Data.PersonalProgressiveV2Data>();
            if (personalProgressiveData != null)
            {
                if (_progressiveData != null)
                {
                    _previousData = _progressiveData.Clone();
                }

                // Achievements, quests and reset values are replaced only when the spin sent
                // non-empty ones, so earlier values survive spins that omit them; level, current
                // value and rewards are always overwritten.
                if (!personalProgressiveData.Achievements.IsNullOrEmpty())
                {
                    _progressiveData.Achievements = personalProgressiveData.Achievements;
                }

                _progressiveData.Level = personalProgressiveData.Level;
                _progressiveData.CurrentValue = personalProgressiveData.CurrentValue;
                _progressiveData.Rewards = personalProgressiveData.Rewards;
                if (!personalProgressiveData.Quests.IsNullOrEmpty())
                {
                    _progressiveData.Quests = personalProgressiveData.Quests;
                }

                if (!personalProgressiveData.ResetValues.IsNullOrEmpty())
                {
                    _progressiveData.ResetValues = personalProgressiveData.ResetValues;
                }

                // The level is set before ProgressUpdated fires, so listeners see
                // IsProgressiveLevelChanged for this update.
                SetLevel(_progressiveData.Level);
                ProgressUpdated.Invoke();

                if (TryGetCollectionReward(out var reward))
                {
                    CityCollectionProgressUpdated.Invoke(reward);
                }
            }
        }

        public void Collect(SlotCityModel slotModel)
        {
            if (slotModel.PlayerState.HasPersonalProgressiveV2)
            {
                _slotModel = slotModel;

                // On first load _previousData is taken from the incoming state, so previous and
                // current start equal.
                var isInitialLoad = _progressiveData == null;
                _previousData = _progressiveData != null
                    ? _progressiveData.Clone()
                    : slotModel.PlayerState.PersonalProgressiveV2.Clone();

                _progressiveData = slotModel.PlayerState.PersonalProgressiveV2.Clone();
                SetLevel(_progressiveData.Level, isInitialLoad);

                ProgressUpdated.Invoke();
            }
        }

        /// <summary>
        /// Flags a change only for a real level change after the initial load. On initial load the
        /// level is stored without the flag: from 0, an initial 3 leaves the flag false, and a
        /// later 4 sets it true. An unchanged level clears the flag.
        /// </summary>
        private void SetLevel(int newLevel, bool isInitial = false)
        {
            IsProgressiveLevelChanged = _level != newLevel && !isInitial;

            if (IsProgressiveLevelChanged || isInitial)
            {
                _level = newLevel;
            }
        }

        /// <summary>
        /// Reset values are indexed by betIndex - 1, so bet indexes are treated as 1-based. Without
        /// multi-level rewards, only the keys listed in Labels for the current level are used, each
        /// labelled by its 1-based position. For example, with labels[2] = ["a","b"], rewards
        /// a=100, resetValues a=[10,20] and betIndex 2, the entry is label "1", value 120. With
        /// multi-level rewards, every reward key is used and keeps its own label.
        /// </summary>
        private ProgressReward[] CreateProgressRewards(int betIndex,
            PersonalProgressiveSettingsModel settings)
        {
            var progress = _progressiveData;
            var rewards = _progressiveData.Rewards;
            var resetValues = progress.ResetValues;
            var labels = progress.Labels;
            if (!settings.IsMultiLevelRewards)
            {
                return labels[progress.Level]
                    .Select((v, i) => new ProgressReward
                    {
                        Label = (i + 1).ToString(),
                        Value = rewards[v] + resetValues[v][betIndex - 1]
                    })
                    .ToArray();
            }

            return rewards.Select(r => new ProgressReward
                {
                    Label = r.Key,
                    Value = r.Value + resetValues[r.Key][betIndex - 1]
                })
                .ToArray();
        }
    }
}
