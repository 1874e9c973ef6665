/*
 * Preloads quests screen resources in a view context and returns a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.QuestsV2.QuestsScreen.Commands
{
    internal interface IQuestsScreenPreloadResourcesCommand
    {
        Task<bool> ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
