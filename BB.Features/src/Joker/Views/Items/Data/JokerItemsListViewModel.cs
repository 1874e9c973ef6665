/*
 * Wraps the array of page models that the table view pages through by index.
 */
namespace BB.Features.Joker.Views.Items.Data
{
    internal class JokerItemsListViewModel
    {
        public readonly JokerPageViewModel[] PageModels;

        public JokerItemsListViewModel(JokerPageViewModel[] pages)
        {
            PageModels = pages;
        }
    }
}
