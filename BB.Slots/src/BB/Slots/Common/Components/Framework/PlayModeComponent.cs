/*
 * Lets the player choose a play mode when entering the machine, then switches the active bet to
 * match. HandleFirstEnterAsync first shows a progressive-level upgrade if the level changed, then
 * runs the mode choice. The mode choice only happens for BetType.Version2. It shows a popup with
 * the lowest total bet per splash id, the progressive level and any active promotion. The returned
 * tag selects among unlocked bets with that splash id. When the new bet stays on the same
 * apparatus, the reels are covered and uncovered for the mode while the bottom buttons are
 * disabled, and the bottom UI state is restored afterwards.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Store.Impression;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.Common.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Data;
using BB.Slots.Common.Info;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Bottom;
using BB.Slots.Common.Ui.Popups.Base;
using BB.UI.ShowingBehavior;
using BB.Utils;

namespace BB.Slots.Common.Components.Framework
{
    internal class PlayModeComponent : FrameworkSlotComponentBase, IPlayModeSwitcher
    {
        /// <summary>
        /// Compared without regard to case against the tag returned by the popup.
        /// </summary>
        private const string NormalPlayId = "normal_play";

        private readonly IBettingManager _bettingManager;
        private readonly IApparatusManager _apparatusManager;
        private readonly ISlotPopupsFactory _slotPopupsFactory;
        private readonly IBottomUiManager _bottomUiManager;
        private readonly ISlotFeaturesProvider _slotFeaturesProvider;
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        private readonly IPersonalProgressiveDataProvider _dataProvider;
        private readonly IPersonalProgressiveLevelUpdateService _levelUpdateService;
        private readonly MachineEventsAggregator _eventsAggregator;

        public PlayModeComponent(IBettingManager bettingManager, 
                                 IApparatusManager apparatusManager,
                                 ISlotPopupsFactory slotPopupsFactory,
                                 IBottomUiManager bottomUiManager,
                                 ISlotFeaturesProvider slotFeaturesProvider,
                                 ISlotDataModelsHolder dataModelsHolder,
                                 IPersonalProgressiveDataProvider dataProvider,
                                 IPersonalProgressiveLevelUpdateService levelUpdateService,
                                 MachineEventsAggregator eventsAggregator)
        {
            _bettingManager = bettingManager;
            _apparatusManager = apparatusManager;
            _slotPopupsFactory = slotPopupsFactory;
            _bottomUiManager = bottomUiManager;
            _slotFeaturesProvider = slotFeaturesProvider;
            _dataModelsHolder = dataModelsHolder;
            _dataProvider = dataProvider;
            _levelUpdateService = levelUpdateService;
            _eventsAggregator = eventsAggregator;
        }
        
        public async Task ChoosePlayModeAsync()
        {
            if (_slotFeaturesProvider.BetType == BetType.Version2)
            {
                // isRequired is false, so if the popup view cannot be created the result is not
                // completed and the bet stays as it was; tapping outside cannot close it.
                var result = await _slotPopupsFactory.ShowSlotPopupAsync<IChoosePlayModePopup, string>(ConfigureChoosePlayModePopup, false, ShowingBehaviors.DefaultNoTapOutside);

                if (result.IsCompleted)
                {
                    var playModeTag = result.Result;
                    // Only unlocked bets whose SplashId equals the tag, ignoring case, are used,
                    // sorted ascending by TotalBet.
                    var orderedBets = _bettingManager.UnlockedBets.Where(b => string.Equals(b.SplashId, playModeTag, StringComparison.OrdinalIgnoreCase))
                                                                    .OrderBy(b => b.TotalBet)
                                                                    .ToArray();

                    // When no unlocked bet matches the tag, the active bet and the UI are left
                    // untouched.
                    if (!orderedBets.IsNullOrEmpty())
                    {
                        // Read before SetActiveBet so the apparatus comparison below sees the old
                        // bet.
                        var prevBet = _bettingManager.ActiveBet;
                        // Normal play takes the highest total bet and any other mode the lowest;
                        // for example, with matching totals 100, 500 and 2000, "normal_play" picks
                        // 2000 and another tag picks 100.
                        var newBet = string.Equals(playModeTag, NormalPlayId, StringComparison.OrdinalIgnoreCase)
                            ? orderedBets.Last()
                            : orderedBets.First();

                        _bettingManager.SetActiveBet(newBet.Index);

                        // Read after the bet change, so this is whatever apparatus is active once
                        // the new bet is set.
                        var apparatus = _apparatusManager.ActiveApparatus;
                        var bottomState = _bottomUiManager.CopyActualBottomUiState(apparatus);
                        bottomState.InfoPanelState.IsVisible = true;
                        _bottomUiManager.UpdateBottomUiState(apparatus, bottomState);

                        // The cover/uncover sequence only runs when the bet stays on the same
                        // apparatus.
                        if (prevBet.ApparatusId == newBet.ApparatusId)
                        {
                            await CoverUnchangedReelsAsync(newBet.SplashId);
                        }
                    }
                }
            }
        }

        public async Task HandleFirstEnterAsync()
        {
            if (_dataProvider.IsProgressiveLevelChanged)
            {
                await _levelUpdateService.ShowUpgradeAsync(_dataProvider.PersonalProgressLevel);
            }
            
            await ChoosePlayModeAsync();
        }

        #region Private methods

        private void ConfigureChoosePlayModePopup(IChoosePlayModePopup popup)
        {
            // Uses all bets, not just unlocked ones, skips blank splash ids and groups by exact
            // SplashId; for example, "normal_play" bets of 100 and 500 give the entry
            // "normal_play" → 100.
            var betsByPlayMode = _bettingManager.AllBets
                                                .Where(b => !string.IsNullOrWhiteSpace(b.SplashId))
                                                .GroupBy(b => b.SplashId)
                                                .ToDictionary(b => b.Key, b => b.Min(s => s.TotalBet));
            popup.WithPlayModeBets(betsByPlayMode);
            popup.WithProgressiveLevel(_dataProvider.PersonalProgressLevel);
            // Promotion details are passed only while the player has an active promotion.
            if (_dataModelsHolder.SlotDataModel.PlayerState.HasActivePromotions)
            {
                var promotion = _dataModelsHolder.SlotDataModel.PlayerState.Promotions.ActivePromo;
                popup.WithPromotion(promotion.Type, promotion.Mode);
            }
        }

        private async Task CoverUnchangedReelsAsync(string splashId)
        {
            var apparatus = _apparatusManager.ActiveApparatus;
            // Read twice: the first result is restored at the end, and the second is changed for
            // the animation phase.
            var savedState = _bottomUiManager.CopyActualBottomUiState(apparatus);

            var secondPhaseState = _bottomUiManager.CopyActualBottomUiState(apparatus);
            // The spin, autospin, bet, max bet and paytable buttons are disabled while the reels
            // animate.
            secondPhaseState.SpinStopButtonState.IsDisabled = true;
            secondPhaseState.AutoSpinButtonState.IsDisabled = true;
            secondPhaseState.BetIncreaseButtonState.IsDisabled = true;
            secondPhaseState.BetDecreaseButtonState.IsDisabled = true;
            secondPhaseState.MaxBetButtonState.IsDisabled = true;
            secondPhaseState.PaytableButtonState.IsDisabled = true;
            _bottomUiManager.UpdateBottomUiState(apparatus, secondPhaseState);

            _eventsAggregator.HideBetInfo.Raise();

            // EnterActions
            await CoverReelsForModeAsync(apparatus, splashId);
            // The component may be torn down during the await, so it stops here without restoring
            // the UI or raising ShowBetInfo.
            if (!IsControllerAlive) return;

            // ExitActions
            await UncoverReelsForModeAsync(apparatus, splashId);
            if (!IsControllerAlive) return;

            // Takes the max bet tooltip visibility from the current state so a change made during
            // the animation survives; everything else comes from the saved state.
            savedState.MaxBetTooltipState.IsVisible = _bottomUiManager.CopyActualBottomUiState(apparatus).MaxBetTooltipState.IsVisible;
            _bottomUiManager.UpdateBottomUiState(apparatus, savedState);

            _eventsAggregator.ShowBetInfo.Raise();
        }
        
        public Task CoverReelsForModeAsync(IApparatus apparatus, string splashId)
        {
            // The active promotion's Type is cast to PromotionType, and None is used when no
            // promotion is active.
            var promotionType = _dataModelsHolder.SlotDataModel.PlayerState.HasActivePromotions
                ? (PromotionType)_dataModelsHolder.SlotDataModel.PlayerState.Promotions.ActivePromo.Type
                : PromotionType.None;
            return apparatus.BackGroup.CoverReelsForModeAsync(splashId, promotionType);
        }

        public Task UncoverReelsForModeAsync(IApparatus apparatus, string splashId)
        {
            return apparatus.BackGroup.UncoverReelsForModeAsync(splashId);
        }

        #endregion
    }
}
