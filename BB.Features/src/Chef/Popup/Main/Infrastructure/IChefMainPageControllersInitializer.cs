/*
 * Declares a single call that initializes main page controllers from a ControllerBase, a chef id,
 * the main page node and ChefMainPageParameters.
 */
using Monosyne.Scene.V3;
using BB.Controllers;

namespace BB.Features.Chef.Popup.Main.Infrastructure
{
    internal interface IChefMainPageControllersInitializer
    {
        void Initialize(ControllerBase controller, int chefId,
            ContainerNode mainPage, ChefMainPageParameters parameters);
    }
}
