/*
 * A handler for special events: CanOpen reports whether it can open a given event model, and
 * OpenAsync opens that event under a controller and a view context, honouring a cancellation
 * token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.SpecialEvents.Infrastructure;

namespace BB.Features.SpecialEvents.Handlers
{
    internal interface ISpecialEventHandler
    {
        bool CanOpen(SpecialEventModelBase eventModel);

        Task OpenAsync(
            ControllerBase controller,
            IViewContext viewContext,
            SpecialEventModelBase eventModel,
            CancellationToken token);
    }
}
