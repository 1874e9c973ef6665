/*
 * Disposable promo presenter. Initialize supplies its container and SetData supplies the promo
 * model. PromoFinished notifies listeners.
 */
namespace BB.Features.Chef.Popup.Garden.Watering.Promo
{
    using System;
    using BB.Features.Chef.Popup.Garden.Models;
    using Monosyne.Scene.V3;

    internal interface IChefGardenWateringPromoPresenter : IDisposable
    {
        event Action PromoFinished;

        void Initialize(ContainerNode containerNode);

        void SetData(ChefGardenWateringPromo promo);
    }
}
