using System;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    /// <summary>
    /// Gift (send) button of an ingredient item, with its cooldown tooltip.
    /// </summary>
    internal interface IChefSendIngredientButtonComponent : IChefIngredientGiftingButtonComponent, IDisposable
    {
    }
}
