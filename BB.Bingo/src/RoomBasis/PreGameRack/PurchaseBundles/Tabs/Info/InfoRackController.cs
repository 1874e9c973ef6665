/*
 * Drives an info panel of swipeable or arrow-navigated pages inside the pre-game purchase-bundles
 * rack. OnStart loads the rack view and then the pages in order, each behind a spinner overlay,
 * and stops early if either load is cancelled. It then builds a navigation component sized to the
 * page count, shows page 0, subscribes to close, navigation and safe-close events, and attaches
 * the view to the room layout. Each page change runs through ScrollToAsync, which shares
 * _currentPageIndex with SetActivePage and keeps the navigation controls matched to the target
 * page. OnStop undoes whatever OnStart got as far as doing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Analytics;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Events;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Views.Components;
using BB.Controllers;
using BB.Features.GameBehavior;
using BB.Utils;
using Core;
using ContentSystem;
using Monosyne;
using Monosyne.Threading;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info {
    internal class InfoRackController : ControllerBase {
        /// <summary>
        /// Index of the page shown when the rack opens and the lower bound that
        /// UpdateNavigationButtons checks against.
        /// </summary>
        private const int StartPageIndex = 0;
        private readonly Game _game;
        private readonly ViewContextFactory _viewContextFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IInfoRackViewFactory _rackViewFactory;
        private readonly IInfoRackNavigationComponentFactory _rackNavigationComponentFactory;
        private readonly IPurchaseBundlesInfoPagesFactory _infoPagesFactory;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IGameBehaviorEventsProducer _eventsProducer;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IPurchaseBundlesInfoAnalytics _purchaseBundlesInfoAnalytics;

        /// <summary>
        /// Set in OnStart, so until its first await completes this and the fields below stay null;
        /// OnStop checks for null before tearing them down.
        /// </summary>
        private IInfoRackView _infoRackView;
        private IInfoRackNavigationComponent _rackNavigationComponent;
        private IPurchaseBundlesInfoPage[] _pagesViews;
        private IViewContext _infoViewContext;
        /// <summary>
        /// Index into _pagesViews of the page currently shown; written only by SetActivePage.
        /// </summary>
        private int _currentPageIndex;

        public InfoRackController(Game game, ViewContextFactory viewContextFactory, IOverlayFactory overlayFactory, IInfoRackViewFactory rackViewFactory,
                                       IInfoRackNavigationComponentFactory rackNavigationComponentFactory, IPurchaseBundlesInfoPagesFactory infoPagesesFactory,
                                       IBingoRoomLayoutView bingoRoomLayoutView, IGameBehaviorEventsProducer eventsProducer, BingoEventAggregator eventAggregator,
                                       IPurchaseBundlesInfoAnalytics purchaseBundlesInfoAnalytics) {
            _rackViewFactory = rackViewFactory;
            _overlayFactory = overlayFactory;
            _viewContextFactory = viewContextFactory;
            _eventsProducer = eventsProducer;
            _game = game;
            _eventAggregator = eventAggregator;
            _purchaseBundlesInfoAnalytics = purchaseBundlesInfoAnalytics;
            _rackNavigationComponentFactory = rackNavigationComponentFactory;
            _infoPagesFactory = infoPagesesFactory;
            _bingoRoomLayoutView = bingoRoomLayoutView;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() {
        }

        /// <summary>
        /// Order matters: _infoViewContext must exist before CreatePagesAsync shows its spinner in
        /// it, the page count must be known before the navigation component is created, and that
        /// component must exist before ShowFirstPage updates its buttons.
        /// </summary>
        protected override async void OnStart() {
            CancellationToken token = StopToken;

            IOperationResult<IInfoRackView> roomInfoViewOperation = await CreateRoomInfoViewAsync(token);
            // A cancelled load (for example when StopToken fires because the controller stopped)
            // returns without touching any fields, so OnStop finds nothing to tear down.
            if (roomInfoViewOperation.IsCancelled) {
                return;
            }

            _infoRackView = roomInfoViewOperation.Result;
            _infoViewContext = _viewContextFactory(_infoRackView.Content, typeof(IInfoRackView).Name);

            OperationResult<IPurchaseBundlesInfoPage[]> pagesOperation = await CreatePagesAsync(token);
            if (pagesOperation.IsCancelled) {
                return;
            }
            _pagesViews = pagesOperation.Result;


            _rackNavigationComponent = _rackNavigationComponentFactory.Create(_infoRackView, _pagesViews.Length);

            ShowFirstPage();

            _infoRackView.CloseRoomInfoButtonClicked += OnCloseInfoRackButtonClicked;
            _rackNavigationComponent.NavigateNextPage += OnNavigateNextPage;
            _rackNavigationComponent.NavigatePreviousPage += OnNavigatePreviousPage;

            _eventsProducer.SafeCloseRequested += OnSafeCloseRequested;

            // The view is added to the layout only after all handlers are wired and the first page
            // is set.
            _bingoRoomLayoutView.GetView<IPurchaseBundlesBaseView>().AddInfoView(_infoRackView);
        }

        /// <summary>
        /// Works after a partial start: each step runs only if OnStart got far enough to create
        /// what it releases.
        /// </summary>
        protected override void OnStop() {
            if (null != _infoRackView) {
                _infoRackView.CloseRoomInfoButtonClicked -= OnCloseInfoRackButtonClicked;
                if (null != _rackNavigationComponent) {
                    _rackNavigationComponent.NavigateNextPage -= OnNavigateNextPage;
                    _rackNavigationComponent.NavigatePreviousPage -= OnNavigatePreviousPage;
                }

                _bingoRoomLayoutView.GetView<IPurchaseBundlesBaseView>().RemoveInfoView(_infoRackView);

                _infoRackView.Dispose();
                // The context is created right after _infoRackView is assigned, so the null check
                // on the view also covers it.
                _infoViewContext.Dispose();
            }

            _eventsProducer.SafeCloseRequested -= OnSafeCloseRequested;

            if (null != _pagesViews) {
                // The controller owns the page objects and disposes them here, not the view that
                // hosts them.
                _pagesViews.ForEach(v => v.Dispose());
                _pagesViews = null;
            }
        }

        protected override void OnDispose() {
        }

        /// <summary>
        /// MarshalAsync posts the dispatch onto the game thread environment, so the bubbling event
        /// is raised there rather than on whatever thread raised SafeCloseRequested.
        /// </summary>
        private void OnSafeCloseRequested() {
            _game.GameThreadEnvironment.MarshalAsync(() => {
                DispatchBubblingEvent(ShowSelectCardImmediatelyEvent.Default);
            });
        }
        private void OnCloseInfoRackButtonClicked() {
            DispatchBubblingEvent(ShowSelectCardEvent.Default);
        }

        private async void OnNavigateNextPage() {
            await ScrollToNextAsync();
        }

        private async void OnNavigatePreviousPage() {
            await ScrollToPreviousAsync();
        }

        private async Task<IOperationResult<IInfoRackView>> CreateRoomInfoViewAsync(CancellationToken token) {
            // The spinner is shown in a child context of the controller's own context, because
            // _infoViewContext cannot exist until the view does; both are disposed once the load
            // ends, whatever its outcome.
            using (IViewContext childContext = ViewContext.CreateChild()) {
                using (_overlayFactory.Show(childContext, OverlaySettings.SpinnerOverlay)) {
                    return await _rackViewFactory.CreateRoomInfoViewAsync(token);
                }
            }
        }

        private void ShowFirstPage() {
            SetActivePage(StartPageIndex);
            UpdateNavigationButtons(StartPageIndex);
        }

        /// <summary>
        /// Enables each direction only when a page exists that way. With 3 pages: index 0 gives
        /// previous off and next on, index 1 gives both on, index 2 gives previous on and next off.
        /// With a single page both are off.
        /// </summary>
        private void UpdateNavigationButtons(int targetPageIndex) {
            _rackNavigationComponent.NavigatePreviousPageEnabled(targetPageIndex > 0);
            _rackNavigationComponent.NavigateNextPageEnabled(targetPageIndex < _pagesViews.Length - 1);
        }

        private Task ScrollToNextAsync() {
            int toPageIndex = _currentPageIndex + 1;
            // Analytics receives the target index before the animation starts.
            _purchaseBundlesInfoAnalytics.ReportClickTabButton(toPageIndex);
            return ScrollToAsync(toPageIndex, (from, to) => {
                return _infoRackView.ScrollPagesToNextAsync(from, to);
            });
        }

        private Task ScrollToPreviousAsync() {
            int toPageIndex = _currentPageIndex - 1;
            _purchaseBundlesInfoAnalytics.ReportClickTabButton(toPageIndex);
            return ScrollToAsync(toPageIndex, (from, to) => {
                return _infoRackView.ScrollPageToPreviousAsync(from, to);
            });
        }

        /// <summary>
        /// The invisible overlay stays up for the whole transition. The buttons are updated to the
        /// target first, and the current page is deactivated before the view animates both pages.
        /// Only after the animation completes does SetActivePage re-parent the target into the
        /// primary slot and update _currentPageIndex, after which the target page is activated.
        /// </summary>
        private async Task ScrollToAsync(int toPageIndex, Func<IPurchaseBundlesInfoPage, IPurchaseBundlesInfoPage, Task> transitionTaskFactory) {
            using (_overlayFactory.Show(_infoViewContext, OverlaySettings.InvisibleOverlay)) {
                UpdateNavigationButtons(toPageIndex);

                IPurchaseBundlesInfoPage fromPage = _pagesViews[_currentPageIndex];
                IPurchaseBundlesInfoPage toPage = _pagesViews[toPageIndex];

                fromPage.Deactivate();

                await transitionTaskFactory(fromPage, toPage);

                SetActivePage(toPageIndex);
                toPage.Activate();
            }
        }

        private void SetActivePage(int index) {
            _currentPageIndex = index;
            IPurchaseBundlesInfoPage page = _pagesViews[_currentPageIndex];

            _infoRackView.SetPage(page, _currentPageIndex);
        }

        /// <summary>
        /// Every loaded page is announced through PurchaseBundlesInfoPageLoaded before the result
        /// is returned. If the load does not complete, the factory's result is dropped and a newly
        /// constructed one is returned instead.
        /// </summary>
        private async Task<OperationResult<IPurchaseBundlesInfoPage[]>> CreatePagesAsync(CancellationToken token) {
            using (_overlayFactory.Show(_infoViewContext, OverlaySettings.SpinnerOverlay)) {
                OperationResult<IPurchaseBundlesInfoPage[]> result = await _infoPagesFactory.CreateAsync(token);
                if (result.IsCompleted) {
                    foreach (IPurchaseBundlesInfoPage page in result.Result) {
                        _eventAggregator.Room.PurchaseBundlesInfoPageLoaded.Raise(page);
                    }

                    return result;
                }
            }

            return new OperationResult<IPurchaseBundlesInfoPage[]>();
        }

    }
}
