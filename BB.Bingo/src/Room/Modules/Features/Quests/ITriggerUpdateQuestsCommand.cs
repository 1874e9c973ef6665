/*
 * Requests a quest update for a city id. It returns void, so callers cannot await completion.
 */
using BB.Controllers;
using System.Threading;

namespace BB.Bingo.Room.Modules.Features.Quests
{
    public interface ITriggerUpdateQuestsCommand
    {
        void Update(ControllerBase controller, int cityId, IViewContext viewContext, CancellationToken token);
    }
}
