/*
 * An item view with a LayersHolder view, filled from a view model and an int tag that defaults to
 * 0, with awaitable show and hide.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Joker.Views.Items.Data;

namespace BB.Features.Joker.Views.Items
{
    interface IJokerSelectionItemView : IContentView
    {
        IContentView LayersHolder { get; }
        void SetData(JokerItemViewModel viewModel, int tag = 0);
        Task ShowAsync();
        Task HideAsync();
    }
}
