/*
 * Gifting button for friend requests that adds EmptyTooltip and disposal.
 */
using System;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    internal interface IChefRequestIngredientFromFriendButtonComponent : IChefIngredientGiftingButtonComponent, IDisposable
    {
        void EmptyTooltip();
    }
}
