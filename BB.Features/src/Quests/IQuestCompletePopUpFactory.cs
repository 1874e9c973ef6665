/*
 * Creates the quest complete popup in a view context with overlay settings. The token comes before
 * the overlay settings in the parameter list.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Quests.Views;
using Core;

namespace BB.Features.Quests
{
    public interface IQuestCompletePopUpFactory
    {
        Task<OperationResult<IQuestCompletePopUp>> CreateAsync(IViewContext viewContext, CancellationToken token,
            OverlaySettings overlaySettings);
    }
}
