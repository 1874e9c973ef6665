/*
 * A table view that reports items per row and column, is filled from a list model, and has
 * blockable controls and awaitable show and hide.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Infra;
using BB.Features.Joker.Views.Items.Data;

namespace BB.Features.Joker.Views.Items
{
    interface IJokerItemsTableView : ITableView, IContentView
    {
        int ItemsPerRow { get; }
        int ItemsPerColumn { get; }
        void SetItems(JokerItemsListViewModel listModel);
        void BlockControls();
        Task ShowItemsAsync();
        Task HideItemsAsync();
    }
}
