/*
 * Holds the shared coloring state for a session: the current coloring and theme ids, the coloring
 * item balance, studio progress and the event reward list. Callers fill it with one of the
 * SetupContext overloads, which also raises IsContextInitialized, and later change the balance
 * through UpdateColoringItemBalance or GiveColoringItems. Balance, progress and rewards sit in
 * observables, and the public events pass subscriptions straight through to them, so listeners get
 * the new value. The ids are plain properties and raise no event when they change.
 */
using BB.Features.Coloring.Common.Models;
using BB.Features.Models.Rewards;
using BB.Features.Models.Utils;
using BB.Utils;
using System;

namespace BB.Features.Coloring.Common
{
    internal class ColoringDataContext : IColoringDataContext, IColoringCommunicationUpdater, IColoringDataUpdater, IColoringEventDispatcher
    {
        private readonly ObservableObject<int> _coloringItemBalance = new ObservableObject<int>(0);
        private readonly ObservableObject<int> _studioProgress = new ObservableObject<int>(0);

        /// <summary>
        /// Starts as an empty array, and the observable gets an element-wise array comparer built
        /// on RewardModelEqualityComparer instead of comparing by reference.
        /// </summary>
        private readonly ObservableObject<RewardModel[]> _eventRewardModels =
            new ObservableObject<RewardModel[]>(Core.Utils.Array<RewardModel>.Empty, new ArrayEqualityComparer<RewardModel>(new RewardModelEqualityComparer()));

        public bool IsContextInitialized { get; private set; }
        public int ColoringId { get; private set; }
        public int ThemeId { get; private set; }
        /// <summary>
        /// These getters read the current value of each observable through its implicit conversion.
        /// </summary>
        public int ColoringItemBalance => _coloringItemBalance;
        public int StudioProgress => _studioProgress;
        public RewardModel[] EventRewardModels => _eventRewardModels;

        /// <summary>
        /// The event has no storage of its own, because add and remove go straight to the
        /// observable's ValueChanged.
        /// </summary>
        public event Action<int> ColoringItemBalanceChanged
        {
            add => _coloringItemBalance.ValueChanged += value;
            remove => _coloringItemBalance.ValueChanged -= value;
        }

        public event Action<int> StudioProgressChanged
        {
            add => _studioProgress.ValueChanged += value;
            remove => _studioProgress.ValueChanged -= value;
        }

        public event Action<RewardModel[]> EventRewardModelsChanged
        {
            add => _eventRewardModels.ValueChanged += value;
            remove => _eventRewardModels.ValueChanged -= value;
        }

        public void UpdateColoringItemBalance(int value)
        {
            _coloringItemBalance.Value = value;
        }

        /// <summary>
        /// The scalar overload runs first, so IsContextInitialized is already true when the reward
        /// list is assigned and its change event fires.
        /// </summary>
        public void SetupContext(ColoringGameDataModel gameData)
        {
            SetupContext(gameData.ColoringId, gameData.ThemeId, gameData.ColoringItemsBalance, gameData.Progress.CompletionPercent);
            _eventRewardModels.Value = gameData.Progress.RewardViews;
        }

        /// <summary>
        /// The balance goes through UpdateColoringItemBalance so that ColoringItemBalanceChanged
        /// fires as it does for later updates. The initialized flag is set only after every value
        /// is in place.
        /// </summary>
        public void SetupContext(int coloringId, int themeId, int balance, int progress)
        {
            ColoringId = coloringId;
            ThemeId = themeId;
            UpdateColoringItemBalance(balance);
            _studioProgress.Value = progress;

            IsContextInitialized = true;
        }

        /// <summary>
        /// Adds the reward amount, cast to int, to the current balance. For example, a balance of
        /// 10 and an amount of 5 give 15, and the change event fires with 15.
        /// </summary>
        public void GiveColoringItems(RewardModel reward)
        {
            UpdateColoringItemBalance(ColoringItemBalance + (int)reward.Amount);
        }
    }
}
