/*
 * Shows the quests data-loading error popup in a view context, and can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.QuestsV2.QuestsScreen.Commands
{
    internal interface IShowQuestsDataLoadingErrorPopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
