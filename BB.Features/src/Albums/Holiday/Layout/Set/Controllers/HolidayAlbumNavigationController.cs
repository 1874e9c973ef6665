/*
 * Lets the user step through the holiday album's sets in a loop with the view's next and previous
 * buttons. A circular provider over the set view models starts at the initial set. On start, the
 * current set is announced once as an initialization event. Each click afterwards moves the
 * provider and bubbles a navigation event carrying the new set.
 */
using BB.Controllers;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Holiday.Layout.Set.Views;

namespace BB.Features.Albums.Holiday.Layout.Set.Controllers
{
    internal class HolidayAlbumNavigationController : ControllerBase
    {
        private readonly IHolidayAlbumSetPageView _view;
        private readonly SetViewModel _initialSetViewModel;
        private readonly SetViewModel[] _setViewModels;
        private CircularProvider<SetViewModel> _circularProvider;

        public HolidayAlbumNavigationController(NavigationControllerParameters<IHolidayAlbumSetPageView> parameters)
        {
            _view = parameters.View;
            _initialSetViewModel = parameters.InitialSetViewModel;
            _setViewModels = parameters.SetViewModels;
        }

        protected override void OnInitialize()
        {
            // Matches the starting set by Id, not by reference, so the initial view model need not
            // be the same instance as the one in the array.
            _circularProvider = new CircularProvider<SetViewModel>(_setViewModels, vm => vm.Id == _initialSetViewModel.Id);
        }

        protected override void OnStart()
        {
            DispatchBubblingEvent(ChangeSetEvent.CreateInitialization(_circularProvider.GetCurrent()));

            // Handlers attach after the initialization event and detach in OnStop, so clicks only
            // move the provider while the controller is started.
            _view.NextClicked += OnNextClicked;
            _view.PreviousClicked += OnPreviousClicked;
        }

        protected override void OnStop()
        {
            _view.NextClicked -= OnNextClicked;
            _view.PreviousClicked -= OnPreviousClicked;
        }

        protected override void OnDispose()
        {
        }

        private void OnNextClicked()
        {
            var setViewModel = _circularProvider.GetNext();
            DispatchBubblingEvent(ChangeSetEvent.CreateNavigation(setViewModel));
        }

        private void OnPreviousClicked()
        {
            var setViewModel = _circularProvider.GetPrevious();
            DispatchBubblingEvent(ChangeSetEvent.CreateNavigation(setViewModel));
        }
    }
}
