/*
 * Checks the access config and, when it exists and is marked as blocked, hands control to the
 * feature-system observer for the app-access game state and waits until that handling ends. When a
 * canvas is passed, the feature-system view canvas is attached to it for the length of that
 * handling and detached afterwards.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.FeaturedSystemConfiguration;
using BB.Features.FeaturedSystem;
using BB.Features.GameStates;
using Monosyne.Scene.V3;
using BB.Features.Security;
using BB.App.FeaturedSystemObserver;

namespace BB.App.Security
{
    internal class CheckAppAccessCommand : ICheckAppAccessCommand
    {
        private readonly IFeaturedSystemViewContext _featuredSystemViewContext;
        private readonly IFeatureSystemObserver _featureSystemObserver;
        private readonly GameConfigEntity<AccessConfig> _accessConfig;

        public CheckAppAccessCommand(IFeaturedSystemGameConfigs featureSystemGameConfigs, IFeaturedSystemViewContext featuredSystemViewContext,
            IFeatureSystemObserver featureSystemObserver)
        {
            _featuredSystemViewContext = featuredSystemViewContext;
            _featureSystemObserver = featureSystemObserver;
            _accessConfig = featureSystemGameConfigs.Access;
        }

        public async Task ExecuteAsync(ControllerBase controller, ContainerNode canvas = null)
        {
            // A missing config counts as not blocked, so the call completes at once without
            // touching any canvas.
            if (_accessConfig.Config != null && _accessConfig.Config.block)
            {
                // A null canvas skips the attach and detach steps, but the observer still handles
                // the app-access state.
                if (canvas != null)
                {
                    canvas.AddChild(_featuredSystemViewContext.Canvas);
                }
                await _featureSystemObserver.SetHandlingForGameStateAsync(GameState.AppAccess, controller);
                if (canvas != null)
                {
                    canvas.RemoveChild(_featuredSystemViewContext.Canvas);
                }
            }
        }
    }
}
