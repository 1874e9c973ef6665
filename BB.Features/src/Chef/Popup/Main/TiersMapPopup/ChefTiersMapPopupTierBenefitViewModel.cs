/*
 * Holds a read-only display snapshot of one tier benefit. It also carries an event that the owning
 * tier raises to start the level-up animation on its benefit rows.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    using System;
    using Domain.Models;

    internal class ChefTiersMapPopupTierBenefitViewModel
    {
        public readonly int Id;
        public readonly int IconId;
        public readonly string Description;
        public readonly bool IsNew;
        public readonly bool IsEven;
        public readonly bool IsLastItem;

        /// <summary>
        /// The empty default delegate lets the event be invoked even when no view is subscribed.
        /// </summary>
        public event Action CurrentTierLevelUpAnimationTriggered = () => { };

        public ChefTiersMapPopupTierBenefitViewModel(ChefTierBenefitModel benefitModel, bool isEven, bool isLastItem, bool isNewIndicationsDisabled)
        {
            Id = benefitModel.Id;
            IconId = benefitModel.MapIconId;
            Description = benefitModel.Description;
            // A disable flag overrides the domain flag. When it is set, IsNew is false even for a
            // benefit the domain model marks new.
            IsNew = benefitModel.IsNew && !isNewIndicationsDisabled;
            IsEven = isEven;
            IsLastItem = isLastItem;
        }

        public void TriggerCurrentTierLevelUpAnimation()
        {
            CurrentTierLevelUpAnimationTriggered.Invoke();
        }
    }
}
