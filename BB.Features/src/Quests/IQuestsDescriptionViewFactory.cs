/*
 * Creates a description view for one quest model in a view context, shaped by description view
 * settings. It runs asynchronously, can be cancelled, and returns a concrete OperationResult
 * rather than the IOperationResult interface that the PvP factories use.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Quests.Models;
using BB.Features.Quests.Views;
using Core;

namespace BB.Features.Quests
{
    public interface IQuestsDescriptionViewFactory
    {
        Task<OperationResult<IQuestDescriptionView>> CreateAsync(QuestModel questModel,
                                                         IViewContext viewContext,
                                                         QuestDescriptionViewSettings settings,
                                                         CancellationToken token);
    }
}
