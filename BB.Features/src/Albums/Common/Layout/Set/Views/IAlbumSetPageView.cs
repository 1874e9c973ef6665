/*
 * Set page view that shares the page, view-only, countdown and round-indication contracts with the
 * main page. It raises BackClicked, and raises ItemClicked with the clicked cell's Monosyne MVC
 * Index; that type is aliased because System is also imported. The sticker table is sized through
 * InitializeStickersTable and filled through StickersDataModel. ShowStickers takes a StickerTag
 * that chooses how the stickers appear.
 */
using System;
using BB.Assets;
using BB.Features.Albums.Common.Layout.Common.Views;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Layout.Main.Views;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Utils;
using BB.Features.Views;
using Monosyne;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Albums.Common.Layout.Set.Views
{
    public interface IAlbumSetPageView : IAlbumPageView, IViewOnlyView, ICountdownView, IRecompleteIndicationView
    {
        event Action BackClicked;

        event Action<Index> ItemClicked;

        /// <summary>
        /// Write-only, so the view receives the data model but exposes no getter for it.
        /// </summary>
        IDataModel StickersDataModel { set; }

        IFramePulse FramePulse { get; }

        void InitializeStickersTable(
            StickerViewElementsVisualizationConfig viewConfig,
            int columns,
            int rows);

        void SetAlbumSetData(
            SetViewModel viewModel,
            AppearanceEffect setAppearanceEffect);

        void ShowStickers(
            SetViewModel viewModel,
            StickerTag tag);
        
        void ShowJustCompletedAnimation(
        SetViewModel viewModel);
    }
}
