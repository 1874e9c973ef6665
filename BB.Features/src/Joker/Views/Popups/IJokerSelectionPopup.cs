/*
 * A selection popup yielding Unit and implementing ICancallable. It reports items per row and
 * column, takes a list model, and toggles the exchange button and music.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Joker.Views.Items.Data;
using Monosyne;

namespace BB.Features.Joker.Views.Popups
{
    interface IJokerSelectionPopup : IContentViewWithResult<Unit>, ICancallable
    {
        int ItemsPerRow { get; }
        int ItemsPerColumn { get; }
        void SetItems(JokerItemsListViewModel items);
        void ToggleExchangeButton(bool isActive);
        void ToggleMusic(bool play);
    }
}
