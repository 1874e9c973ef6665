/*
 * Command contract that opens the mission rules popup in a view context and accepts a cancellation
 * token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.Popup.Main.BannersPanel.Mission
{
    internal interface IShowMissionRulesPopupCommand
    {
        Task ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
