/*
 * Disposable garden header. It is shown with selected and total counts, and can show a bulk
 * planting tooltip.
 */
namespace BB.Features.Chef.Popup.Garden.Header
{
    using System;

    internal interface IChefGardenHeaderComponent : IDisposable
    {
        void Show(int selectedCount, int totalCount);

        void Hide();

        void ShowBulkPlantingTooltip();
    }
}
