/*
 * Opens quests using a controller and a view context.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Quests
{
    public interface IOpenQuestsCommand
    {
        Task ExecuteAsync(ControllerBase controller, IViewContext viewContext);
    }
}
