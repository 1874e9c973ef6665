/*
 * Command contract for showing the bingo star-gained popup for a controller. The view context is
 * optional and defaults to null.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.App.Map.Bingo
{
    public interface IShowBingoStarGainedPopupCommand
    {
        Task ExecuteAsync(ControllerBase controller, IViewContext viewContext = null);
    }
}
