/*
 * Sets up kitchen page controllers under a controller, given the kitchen page node and the main
 * page parameters.
 */
using BB.Controllers;
using BB.Features.Chef.Popup.Main;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Kitchen.Infrastructure
{
    internal interface IChefKitchenPageControllersInitializer
    {
        void Initialize(ControllerBase controller, ContainerNode kitchenPage, ChefMainPageParameters parameters);
    }
}
