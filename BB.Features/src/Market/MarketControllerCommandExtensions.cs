using BB.Commands;
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Features.Market
{
    /// <summary>
    /// The craft mini game's form: it opens the market from its parameters alone, naming the view
    /// context parentViewContext and the canvas placeholder.
    /// </summary>
    internal static class MarketControllerCommandExtensions
    {
        public static MarketController CreateAndAddController(this ICreateControllerCommand command,
            ControllerBase thisController, MarketController.Parameters parameters, IViewContext parentViewContext = null,
            ContainerNode placeholder = null) =>
            command.CreateAndAddController<MarketController, MarketController.Parameters>(thisController, parameters,
                viewContext: parentViewContext, canvas: placeholder);
    }
}
