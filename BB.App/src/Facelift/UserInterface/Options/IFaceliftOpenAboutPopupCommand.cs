/*
 * Declares a single awaitable ExecuteAsync taking a Controllers.IViewContext and a
 * CancellationToken.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.App.Facelift.UserInterface.Options
{
    internal interface IFaceliftOpenAboutPopupCommand
    {
        Task ExecuteAsync(Controllers.IViewContext viewContext, CancellationToken cancellationToken);
    }
}
