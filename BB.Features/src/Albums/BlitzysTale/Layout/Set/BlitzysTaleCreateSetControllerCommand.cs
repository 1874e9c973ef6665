/*
 * Creates the navigation child controller for a set page and attaches it to the given controller.
 * The page view, the set shown first and the full list of sets are packed into one parameters
 * object. Whatever view type is passed, the concrete navigation controller is always this album's
 * own type.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.BlitzysTale.Layout.Set.Controllers;
using BB.Features.Albums.Common.Layout.Set.Views;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Models;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.BlitzysTale.Layout.Set
{
    internal class BlitzysTaleCreateSetControllerCommand :
        ICreateSetControllerCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public BlitzysTaleCreateSetControllerCommand(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public ControllerBase CreateAndAddNavigationController<TView>(
            ControllerBase controller, TView view,
            SetViewModel initialSetViewModel, SetViewModel[] setViewModels
        ) where TView : IAlbumSetPageView
        {
            NavigationControllerParameters<TView> parameters =
                new NavigationControllerParameters<TView>(view, initialSetViewModel, setViewModels);

            // Created and added as a child of the passed controller in one call; the child is
            // returned as the base controller type.
            ControllerBase childController =
                _createControllerCommand.CreateAndAddController<BlitzysTaleNavigationController,
                    NavigationControllerParameters<TView>>(thisController: controller, parameters: parameters);

            return childController;
        }
    }
}
