/*
 * Sticker info popup that completes with a Unit result and can be cancelled. It raises NextClicked
 * and PreviousClicked. It is configured with a scroll mode, options, an initial column and an info
 * table sized by columns, rows and initial capacity. It shows a sticker, updates it, and displays
 * request and gift expiration times.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Views;
using Monosyne;
using Monosyne.MVC;

namespace BB.Features.Albums.Common.Layout.Set.Views
{
    public interface IStickersInfoPopup : IContentViewWithResult<Unit>, ICancallable
    {
        event Action NextClicked;

        event Action PreviousClicked;

        /// <summary>
        /// Mode and StickerInfosDataModel are both write-only; the popup exposes no getter for
        /// either.
        /// </summary>
        StickerInfoPopupMode Mode { set; }
        
        IDataModel StickerInfosDataModel { set; }

        void SetOptions(StickerInfoOptions options);

        void SetInitialColumn(int column);
        
        void SetInitialData(StickerViewModel viewModel);

        void SetData(StickerViewModel viewModel);

        void SetRequestExpirationDate(TimeSpan timeSpan);

        void SetGiftExpirationDate(TimeSpan timeSpan);

        void Invalidate();

        void InitializeStickerInfosTable(
            int columns,
            int rows,
            int initialCapacity,
            StickerViewElementsVisualizationConfig viewConfig);

        void Show(StickerViewModel viewModel, AppearanceEffect effect);

        void Hide();
    }
}
