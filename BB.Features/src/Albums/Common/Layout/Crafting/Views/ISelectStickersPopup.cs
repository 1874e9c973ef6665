/*
 * Cancellable sticker selection popup with a bool result: close and spin events, write-only rarity
 * totals and progress, and flags for exceeded rarity, the spin button and navigation; note that
 * RarityToSpin is a long while the other rarities are ints.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Albums.Common.CompletedItems.Views;
using Monosyne.MVC;

namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    public interface ISelectStickersPopup : IContentViewWithResult<bool>, ICancallable
    {
        event Action CloseClicked;
        event Action SpinClicked;
        int TotalRarity { set; }
        int RarityToSpinRequired { set; }
        long RarityToSpin { set; }
        float Progress { set; }
        bool RarityToSpinExceeded { set; }
        bool SpinButtonEnabled { set; }
        bool NavigationEnabled { set; }

        void InvalidateDataModel();
        void SetPage(int page);
        /// <summary>
        /// Builds the sticker table from a data model and a binding, with the grid size given by
        /// rows and columns.
        /// </summary>
        void InitializeStickersTable(IDataModel dataModel, IDataViewBinding binding, int rows, int columns);
    }
}
