/*
 * Special dish collection table. Its three template paths cover past, active and future dishes. It
 * takes a popup mode and a read-only list of dish view models, scrolls to a dish by index, marks
 * the special dish as expired, and plays an awaitable checkmark animation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.ViewModels;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable
{
    internal interface IChefSpecialDishCollectionTableComponent : IDisposable
    {
        void InitializeTemplates(
            string pastDishTemplatePath,
            string activeDishTemplatePath,
            string futureDishTemplatePath
        );

        void SetMode(ChefSpecialDishStampCardPopupMode mode);

        void UpdateTableDataModel(IReadOnlyList<ChefSpecialDishViewModelBase> models);

        void ScrollToDish(int index);

        void SetSpecialDishExpired();

        Task PlayCheckmarkAnimationAsync();
    }
}
