/*
 * An exchange popup yielding bool and implementing ICancallable. Callers set the selected item and
 * title, await AnimateAsync, and show controls with a share flag.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Joker.Views.Items.Data;

namespace BB.Features.Joker.Views.Popups
{
    interface IJokerExchangePopup : IContentViewWithResult<bool>, ICancallable
    {
        void SetSelectedItem(JokerItemViewModel item, string title);
        Task AnimateAsync();
        void ShowControls(bool canShare);
    }
}
