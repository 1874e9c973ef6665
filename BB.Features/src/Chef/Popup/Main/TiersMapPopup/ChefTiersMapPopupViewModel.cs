/*
 * Builds and coordinates the tiers map popup: one content item view model per tier, a table model
 * for the scroll list, and the avatar view model, all starting at the last tier the initial points
 * reach. LastCompletedTierIndex is the shared cursor. Progress fills, level-ups, idle animations
 * and tooltip hiding all address the item at or just before it, and TriggerTierLevelUpAsync
 * advances it. Item events are wired here: clicks are re-raised as TierButtonClicked, a finished
 * level-up starts the next tier's animation, and a light swipe on the current tier starts avatar
 * idle animations. The async triggers complete when the avatar view model reports its animation
 * done.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Core.Utils;
    using Domain.Models;
    using Features.Infra;
    using User.Avatar.Views;

    internal class ChefTiersMapPopupViewModel
    {
        private readonly ChefTiersMapPopupContentItemViewModel[] _contentItemViewModels;
        private readonly float _lastTierConstantProgress;

        public readonly ChefTiersMapModel TiersMapModel;
        public readonly SimpleTableModel<ChefTiersMapPopupContentItemViewModel> ContentItemsTableModel;
        public readonly ChefTiersMapUserAvatarViewModel UserAvatarViewModel;
        public readonly int TierIndexToShow;
        public readonly bool ShouldShowLeaderBoardButton;
        public int LastCompletedTierIndex;

        public event Action<int> TierButtonClicked = a => { };

        public ChefTiersMapPopupViewModel(UserAvatarViewModel avatarModel, ChefTiersMapModel tiersMapModel,
            float initialProgress, int initialPoints, float lastTierConstantProgress, bool shouldShowLeaderBoardButton)
        {
            TiersMapModel = tiersMapModel;
            _lastTierConstantProgress = lastTierConstantProgress;
            ShouldShowLeaderBoardButton = shouldShowLeaderBoardButton;

            // Last throws when no tier's PointsTarget is at or below initialPoints, so the first
            // tier's target must be reachable. With targets 0, 100 and 300 and 150 initial points,
            // this picks the tier with target 100.
            var initialLastCompletedTierId = tiersMapModel.Tiers.Last(t => t.PointsTarget <= initialPoints).Id;

            _contentItemViewModels = CreateContentItemViewModels(tiersMapModel, initialLastCompletedTierId, initialProgress);

            foreach (var viewModel in _contentItemViewModels)
            {
                // Each item's click is forwarded with its tier id to whoever subscribes to this
                // popup's event.
                viewModel.TierButtonClicked += id => TierButtonClicked(id);
                viewModel.CurrentTierLevelUpAnimationEnded += OnCurrentTierLevelUpAnimationEnded;
                viewModel.ProgressLightSwipeStarted += OnProgressLightSwipeStarted;
            }

            // The table holds one cell per tier, filled in LeftToRightTopToBottom order.
            ContentItemsTableModel = new SimpleTableModel<ChefTiersMapPopupContentItemViewModel>(1, _contentItemViewModels.Length, _contentItemViewModels, TableFillType.LeftToRightTopToBottom);

            LastCompletedTierIndex = tiersMapModel.GetTierIndexById(initialLastCompletedTierId);

            UserAvatarViewModel = new ChefTiersMapUserAvatarViewModel(avatarModel,
                LastCompletedTierIndex,
                _contentItemViewModels[LastCompletedTierIndex].Progress,
                initialPoints);

            TierIndexToShow = LastCompletedTierIndex;
        }

        public ChefTiersMapPopupContentItemViewModel CurrentTierViewModel => _contentItemViewModels[LastCompletedTierIndex];

        public Task TriggerTierLevelUpAsync()
        {
            // The cursor is advanced first, so index-1 below is the tier just left and index is
            // the tier reached. Calling this at the last tier would index past the array.
            ++LastCompletedTierIndex;

            // The subscription must exist before the trigger, because the avatar view raises
            // completion synchronously inside it; subscribing afterwards would miss the event.
            var tcs = TaskUtils.FromEvent(a => UserAvatarViewModel.AvatarLevelUpAnimationCompleted += a, a => UserAvatarViewModel.AvatarLevelUpAnimationCompleted -= a);

            UserAvatarViewModel.TriggerCurrentTierLevelUp();
            _contentItemViewModels[LastCompletedTierIndex - 1].ShouldShowGlow = false;
            _contentItemViewModels[LastCompletedTierIndex].TriggerCurrentTierLevelUp();

            return tcs;
        }

        public void TriggerIdleAnimations()
        {
            _contentItemViewModels[LastCompletedTierIndex].TriggerIdleAnimations();
        }

        public void TriggerHideBenefitTooltip()
        {
            // This uses the tier before the cursor, so it applies only after at least one
            // level-up; at index 0 it would read index -1.
            _contentItemViewModels[LastCompletedTierIndex - 1].TriggerHideBenefitsTooltip();
        }

        public async Task TriggerTierProgressAnimationAsync(ChefTierMapProgressAnimationModel animationModel)
        {
            // Subscribes before starting the fill so the avatar's completion event cannot be
            // missed.
            var tcs = TaskUtils.FromEvent(a => UserAvatarViewModel.FillProgressAnimationCompleted += a, a => UserAvatarViewModel.FillProgressAnimationCompleted -= a);
            TriggerFillProgress(animationModel);
            await tcs;
        }

        public MidTierGiftModel GetGiftModel(MidTierGiftProgressModel giftModel)
        {
            // Searches the gifts of all tiers in order and returns the first one in the step's
            // point range, or null when none matches.
            return _contentItemViewModels.SelectMany(m => m.Tier.MidTierGifts).FirstOrDefault(giftModel.IsAffectedGift);
        }

        private void OnProgressLightSwipeStarted(int tierIndex)
        {
            if (tierIndex == LastCompletedTierIndex)
            {
                UserAvatarViewModel.TriggerIdleAnimations();
            }
        }

        private void OnCurrentTierLevelUpAnimationEnded()
        {
            // The last tier has no next tier, so the chain of level-up animations stops there.
            if (_contentItemViewModels.Length > LastCompletedTierIndex + 1)
            {
                _contentItemViewModels[LastCompletedTierIndex + 1].TriggerNextTierLevelUpAnimation();
            }
        }

        private ChefTiersMapPopupContentItemViewModel[] CreateContentItemViewModels(ChefTiersMapModel tiersMapModel, int initialLastCompletedTierId,
            float initialTierProgress)
        {
            var tierModels = tiersMapModel.Tiers;
            var contentItemViewModels = new ChefTiersMapPopupContentItemViewModel[tierModels.Length];
            for (var i = 0; i < tierModels.Length; i++)
            {
                float tierProgress;
                var tierId = tierModels[i].Id;
                var isCompleted = false;
                // Completion is decided by comparing ids, which matches tier order only if ids
                // increase along the Tiers array.
                if (tierId <= initialLastCompletedTierId)
                {
                    isCompleted = true;
                    // With tiers 1 to 4, an initial tier of 2 and initialProgress 40: tier 1 gets
                    // 100, tier 2 gets 40 and both are completed, while tiers 3 and 4 get 0.
                    tierProgress = tierId == initialLastCompletedTierId ? initialTierProgress : 100;
                }
                else
                {
                    tierProgress = 0;
                }

                // Benefits are built for tiers from the initial tier up to the model's
                // LastCompletedTierId, plus the tier right after that. With an initial tier of 2,
                // a model last tier of 3 and tiers 1 to 5, tiers 2, 3 and 4 get benefits, and
                // tiers 1 and 5 get null.
                var isBenefitsVisible = tierId >= initialLastCompletedTierId && tierId <= tiersMapModel.LastCompletedTierId;
                if (!isBenefitsVisible)
                {
                    var nextTier = GetNextTierByTierId(tiersMapModel, tiersMapModel.LastCompletedTierId);
                    if (nextTier != null && tierId == nextTier.Id)
                    {
                        isBenefitsVisible = true;
                    }
                }

                var isCurrentTier = tierId == initialLastCompletedTierId;
                var isLastItem = i == tierModels.Length - 1;
                var isNewIndicationDisabled = initialLastCompletedTierId != tiersMapModel.LastCompletedTierId;
                // The first tier always gets an empty benefit list. Benefit rows receive
                // isCompleted as their disable flag, so completed tiers never show "new" labels.
                var benefitViewModels = isBenefitsVisible ? CreateBenefitViewModels(i == 0 ? Array<ChefTierBenefitModel>.Empty : tierModels[i].Benefits, isCompleted) : null;
                contentItemViewModels[i] = new ChefTiersMapPopupContentItemViewModel(tierModels[i], i,
                    isLastItem && isCompleted ? _lastTierConstantProgress : tierProgress,
                    isCompleted, isLastItem, isNewIndicationDisabled, benefitViewModels, isCurrentTier);
            }

            return contentItemViewModels;
        }

        private static ChefTiersMapPopupTierBenefitViewModel[] CreateBenefitViewModels(IReadOnlyCollection<ChefTierBenefitModel> benefitModels, bool isNewIndicationsDisabled) =>
            benefitModels.Select((m, i) => new ChefTiersMapPopupTierBenefitViewModel(m, i % 2 == 0, i == benefitModels.Count - 1, isNewIndicationsDisabled)).ToArray();

        private static ChefTierModel GetNextTierByTierId(ChefTiersMapModel tiersMapModel, int targetTierId)
        {
            var targetIndex = tiersMapModel.GetTierIndexById(targetTierId);
            var nextIndex = targetIndex + 1;

            // Returns null when the target tier is the last one.
            if (nextIndex >= tiersMapModel.Tiers.Length) return null;

            return tiersMapModel.Tiers[nextIndex];
        }

        private void TriggerFillProgress(ChefTierMapProgressAnimationModel animationModel)
        {
            _contentItemViewModels[LastCompletedTierIndex].TriggerProgressAnimation(animationModel);
            UserAvatarViewModel.TriggerProgressAnimation(animationModel);
        }
    }
}
