/*
 * Declares the pass inventory widget view. It raises click and tutorial button events and has a
 * pass counter that shows, hides and takes a count. It also takes tooltip item views with a
 * maximum size, toggles the tooltip and reports whether it is shown.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.CollectionPass.Common;

namespace BB.Features.CollectionPass.InventoryWidget.Views
{
    public interface ICollectionPassInventoryWidgetView : IContentView
    {
        event Action OnClick;
        event Action TutorialButtonClick;

        bool IsTooltipShown { get; }

        void ShowCounter();
        
        void HideCounter();

        void SetPassCount(int passCount);

        void SetTooltipViews(IReadOnlyList<ICollectionPassInventoryTooltipItemView> itemViews, int maxTooltipSize);

        void ToggleTooltip();
    }
}
