/*
 * Runs the game link action of a parsed SceneInfo through the link action processor. For any other
 * kind of link info it returns false and does nothing.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.DeepLinks.Common;
using BB.Features.FeaturedSystem.Actions.Handler;

namespace BB.Features.DeepLinks.Scenes
{
    public class SceneLinkProcessor : IDeepLinkProcessor
    {
        private readonly ILinkActionProcessor _linkActionProcessor;

        public SceneLinkProcessor(ILinkActionProcessor linkActionProcessor)
        {
            _linkActionProcessor = linkActionProcessor;
        }

        public async Task<bool> HandleAsync(ControllerBase controller, DeepLinkInfoBase linkInfo)
        {
            if (!(linkInfo is SceneInfo sceneLink))
            {
                return false;
            }

            // The awaited Result() of the handled action must complete before true is reported.
            await _linkActionProcessor.HandleAction(controller, sceneLink.GameLinkAction).Result();
            return true;
        }
    }
}
