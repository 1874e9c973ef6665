/*
 * Declares cancellable async creation of a ControllerBase for a FeaturedMetaEventModel and a
 * ContainerNode named widgetContainer, with the controller returned inside a concrete
 * OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Facelift.UserInterface.Featured.Models;
using Core;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.UserInterface.Widgets.MetaEvents
{
    internal interface IMetaEventsLobbyWidgetControllerFactory
    {
        Task<OperationResult<ControllerBase>> CreateControllerAsync(FeaturedMetaEventModel featuredModel,
                                                                    ContainerNode           widgetContainer,
                                                                    CancellationToken       token);
    }
}
