/*
 * Request dropdown that can be collapsed and raises Collapsed.
 */
using System;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    internal interface IChefRequestDropdownComponent : IDisposable
    {
        event Action Collapsed;

        void Collapse();
    }
}
