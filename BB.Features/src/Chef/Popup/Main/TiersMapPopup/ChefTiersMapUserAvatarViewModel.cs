/*
 * Avatar view model for the tiers map, adding a tier index and completion events to the progress
 * base. ChefTiersMapPopupViewModel raises the triggers and the avatar view handles them. The view
 * then calls the Raise methods back, which completes the tasks the popup waits on.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    using System;
    using User.Avatar.Views;

    internal class ChefTiersMapUserAvatarViewModel : ChefTiersMapProgressViewModel
    {
        public readonly UserAvatarViewModel AvatarModel;

        /// <summary>
        /// Empty default delegates let these events be raised with no subscribers.
        /// </summary>
        public event Action FillProgressAnimationCompleted = () => { };
        public event Action CurrentTierLevelUpAnimationTriggered = () => { };
        public event Action AvatarLevelUpAnimationCompleted = () => { };
        public event Action IdleAnimationsTriggered = () => { };

        public ChefTiersMapUserAvatarViewModel(UserAvatarViewModel avatarModel, int tierIndex, float progress, int pointsAmount)
        {
            AvatarModel = avatarModel;

            TierIndex = tierIndex;
            Progress = progress;
            PointsAmount = pointsAmount;
        }

        public int TierIndex { get; private set; }

        public void RaiseFillProgressAnimationCompleted()
        {
            FillProgressAnimationCompleted();
        }

        public void TriggerCurrentTierLevelUp()
        {
            // The index is advanced before the event so handlers read the new tier; going from 2
            // to 3 moves the avatar to tier 3's position.
            ++TierIndex;

            CurrentTierLevelUpAnimationTriggered();
        }

        public void RaiseAvatarLevelUpAnimationCompleted()
        {
            AvatarLevelUpAnimationCompleted();
        }

        public void TriggerIdleAnimations()
        {
            IdleAnimationsTriggered();
        }
    }
}
