/*
 * Holds a small wrap-around cursor over an array, plus the command that attaches the holiday
 * navigation controller to a set page. The command packs the view, the initial set and all sets
 * into navigation parameters. CreateAndAddController creates the navigation controller and adds it
 * to the given controller.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common;
using BB.Features.Albums.Common.Layout.Set;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Layout.Set.Views;
using BB.Features.Albums.Common.Layout.Text;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Holiday.Layout.Set.Controllers;
using BB.Features.Utils;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Holiday.Layout.Set
{
    internal class CircularProvider<T>
    {
        private readonly T[] _items;

        public CircularProvider(T[] items, System.Func<T, bool> currentPredicate)
        {
            _items = items;
            // The start position is the index that the IndexOf extension gives for the predicate.
            // GetCurrent, GetNext and GetPrevious then move from there.
            CurrentIndex = _items.IndexOf(currentPredicate);
        }

        public int CurrentIndex { get; private set; }

        public T GetCurrent()
        {
            return _items[CurrentIndex];
        }

        public T GetNext()
        {
            // Moving forward from the last item wraps to the first: with 3 items, index 2 goes to
            // 0, and index 0 goes to 1.
            CurrentIndex = CurrentIndex + 1 == _items.Length ? 0 : CurrentIndex + 1;
            return _items[CurrentIndex];
        }

        public T GetPrevious()
        {
            // Moving back from the first item wraps to the last: with 3 items, index 0 goes to 2.
            CurrentIndex = CurrentIndex == 0 ? _items.Length - 1 : CurrentIndex - 1;
            return _items[CurrentIndex];
        }
    }

    internal class HolidayAlbumCreateSetControllerCommand : ICreateSetControllerCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public HolidayAlbumCreateSetControllerCommand(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public ControllerBase CreateAndAddNavigationController<TView>(ControllerBase controller, TView view, SetViewModel initialSetViewModel,
            SetViewModel[] setViewModels) where TView : IAlbumSetPageView
        {
            return _createControllerCommand.CreateAndAddController<HolidayAlbumNavigationController, NavigationControllerParameters<TView>>(controller,
                new NavigationControllerParameters<TView>(view, initialSetViewModel, setViewModels));
        }
    }
}
