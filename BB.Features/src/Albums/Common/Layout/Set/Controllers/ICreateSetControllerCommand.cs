/*
 * Command that builds a set-navigation controller for any IAlbumSetPageView, starting at the
 * initial set within the given sets, and adds it relative to the passed controller, returning the
 * new controller.
 */
using BB.Controllers;
using BB.Features.Albums.Common.Layout.Set.Views;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Common.Layout.Set.Controllers
{
    internal interface ICreateSetControllerCommand
    {
        ControllerBase CreateAndAddNavigationController<TView>(ControllerBase controller,
            TView view, SetViewModel initialSetViewModel, SetViewModel[] setViewModels)
            where TView : IAlbumSetPageView;
    }
}
