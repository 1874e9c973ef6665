/*
 * Navigation button presenter over a container node. It combines two chef presenter contracts and
 * is initialised with a controller.
 */
using BB.Controllers;
using BB.Features.Chef.Popup.Common.Presenters;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Common
{
    internal interface IChefNavigationButtonPresenter : IChefPresenter<ContainerNode>, IChefViewPresenter<ContainerNode>
    {
        void Initialize(ControllerBase controller);
    }
}
