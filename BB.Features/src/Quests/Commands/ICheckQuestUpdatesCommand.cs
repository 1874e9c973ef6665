/*
 * Checks for quest updates using a controller and a view context, with no cancellation token.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Quests.Commands
{
    public interface ICheckQuestUpdatesCommand
    {
        Task ExecuteAsync(ControllerBase controller, IViewContext viewContext);
    }
}
