/*
 * Declares one cancellable command that shows the special-dish info popup for a dish name within
 * an IViewContext.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.Popup.Main.SpecialDish
{
    internal interface IShowSpecialDishInfoPopupCommand
    {
        Task ExecuteAsync(
            string dishName,
            IViewContext viewContext, 
            CancellationToken token);
    }
}
