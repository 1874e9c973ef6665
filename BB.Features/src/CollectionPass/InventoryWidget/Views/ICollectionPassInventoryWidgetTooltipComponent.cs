/*
 * Declares the widget's disposable tooltip: it takes item views along with a maximum tooltip size,
 * toggles, and reports whether it is shown.
 */
using System;
using System.Collections.Generic;
using BB.Assets;

namespace BB.Features.CollectionPass.InventoryWidget.Views
{
    public interface ICollectionPassInventoryWidgetTooltipComponent : IDisposable
    {
        bool IsShown { get; }
        
        void SetTooltipViews(IReadOnlyList<ICollectionPassInventoryTooltipItemView> itemViews, int maxTooltipSize);

        void Toggle();
    }
}
