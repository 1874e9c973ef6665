/*
 * Controls the set tabs of the BlitzysTale set page. On initialize it marks each tab completed,
 * based on the set's view model and the album session. On start it announces the initial set with
 * a bubbling ChangeSetEvent and subscribes to tab clicks and page appearance, and on stop it
 * removes those handlers. A tab click bubbles a navigation event for the matching set. Each
 * appearance replays the background animation and the initial set's progress animation.
 */
using System.Linq;
using BB.Controllers;
using BB.Features.Albums.BlitzysTale.Layout.Set.Views;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.BlitzysTale.Layout.Set.Controllers
{
    class BlitzysTaleNavigationController : ControllerBase
    {
        private readonly IBlitzysTaleSetPageView _view;
        private readonly SetViewModel _initialSetViewModel;
        private readonly SetViewModel[] _setViewModels;

        private readonly AlbumSession _albumSession;
        
        public BlitzysTaleNavigationController(
            NavigationControllerParameters<IBlitzysTaleSetPageView> parameters,
            AlbumSession albumSession)
        {
            _albumSession = albumSession;

            _view = parameters.View;
            _initialSetViewModel = parameters.InitialSetViewModel;
            _setViewModels = parameters.SetViewModels;
        }
        
        protected override void OnInitialize()
        {
            foreach (var vm in _setViewModels)
            {
                var state = vm.State;
                // && binds tighter than ||. So a tab counts as completed when its set is
                // Completed, or when it is JustCompleted and its completion is already marked for
                // the set page.
                var isCompleted = state == CompletionState.Completed
                                  || state == CompletionState.JustCompleted
                                  && _albumSession.IsSetCompletionMarked(vm.Id, AlbumPage.Set);
                _view.SetTabCompleted(vm, isCompleted);
            }
        }

        protected override void OnStart()
        {
            DispatchBubblingEvent(ChangeSetEvent.CreateInitialization(_initialSetViewModel));
            _view.TabClicked += OnTabClicked;
            ((IAlbumPageView)_view).Appeared += OnViewAppeared;
        }

        protected override void OnStop()
        {
            _view.TabClicked -= OnTabClicked;
            ((IAlbumPageView)_view).Appeared -= OnViewAppeared;
        }

        protected override void OnDispose() {}

        /// <summary>
        /// First throws InvalidOperationException if no set view model has the clicked tab's id.
        /// </summary>
        private void OnTabClicked(int tabId)
        {
            DispatchBubblingEvent(
                ChangeSetEvent.CreateNavigation(
                    _setViewModels.First(vm => vm.Id == tabId)));
        }

        private void OnViewAppeared()
        {
            _view.AnimateBackground();
            _view.SetProgressAnimation(_initialSetViewModel);
        }
    }

}
