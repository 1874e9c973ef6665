/*
 * Shows the stickers of one album set on a page and lets the user move between sets, reporting
 * each set to the sticker set synchronizer. OnInitialize creates the view and then, through
 * InitializeAlbum, the expiration countdown, the set view models, the current set picked by
 * InitialSetId and a navigation controller, before applying the view-only labels and the
 * recompletion round. OnStart subscribes to view events, sets up the sticker table on a background
 * task under a spinner, then fills the table from the initial set and may start the countdown.
 * ChangeSetEvent events switch the current set, while close and back mark the current set as seen
 * before completing the controller. Subclasses supply the sticker view models, both visualization
 * configs and sticker click handling; OnStop and OnDispose undo what OnStart and OnInitialize set
 * up.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout.Common.Controllers.Results;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Layout.Set.Views;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Status;
using BB.Features.Utils;
using BB.Features.Views;
using Core.Utils;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.Transitions;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common.Layout.Set.Controllers
{
    /// <summary>
    /// Base controller for a set page: loads the stickers of the current set, moves between sets,
    /// marks them as seen and starts the view-only countdown.
    /// </summary>
    internal abstract class AlbumSetPageControllerBase<TView, TComponentView> : AlbumPageControllerBase
        where TView : TComponentView where TComponentView : IAlbumSetPageView
    {
        /// <summary>
        /// The countdown ticks every 100 units of the frame pulse and stops when it reaches 0.
        /// </summary>
        private const float ExpirationCountdownUpdateInterval = 100f;
        private const float ExpirationCountdownTreshold = 0;
        protected const int StickerGiftLimit = 1;

        private readonly ISetViewModelFactory _setViewModelFactory;
        private readonly IStickersTableFormatter _stickersTableFormatter;
        private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
        private readonly IAlbumNavigationStateHolder _albumNavigationStateHolder;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IAlbumFacade _albumFacade;
        private readonly AlbumSession _albumSession;
        private readonly IAlbumAnalytics _albumAnalytics;
        private readonly IUiFactory _uiFactory;
        private readonly ICreateSetControllerCommand _createSetControllerCommand;
        private readonly IStickerSetSynchonizer _stickerSetSynchonizer;
        private readonly AlbumSetPageParameters _parameters;

        /// <summary>
        /// Stays null until OnStart gets past its await; InvalidateSet, NavigateToSet and
        /// OnItemClicked dereference it, so they rely on OnStart having filled it.
        /// </summary>
        private StickersTableModel _stickersTableModel;
        /// <summary>
        /// First picked in InitializeAlbum and afterwards replaced only by SetAlbumSetData; every
        /// set id used for stickers, clicks and seen-marking is read from it.
        /// </summary>
        private SetViewModel _currentSetViewModel;
        /// <summary>
        /// Built once from the session's album; OnAppeared scans all of it, not just the current
        /// set.
        /// </summary>
        private SetViewModel[] _setViewModels;
        private Countdown _expirationCountdown;
        protected TView View;

        /// <summary>
        /// Used when the album is not view-only; OnStart picks one of the two configs once.
        /// </summary>
        protected abstract StickerViewElementsVisualizationConfig StickerViewConfig { get; }
        protected abstract StickerViewElementsVisualizationConfig StickerViewConfigViewOnlyMode { get; }

        protected AlbumSetPageControllerBase(ISetViewModelFactory setViewModelFactory,
            IStickersTableFormatter stickersTableFormatter,
            IAlbumResourcesPathResolver albumResourcesPathResolver,
            IAlbumNavigationStateHolder albumNavigationStateHolder,
            IOverlayFactory overlayFactory,
            IAlbumFacade albumFacade,
            AlbumSession albumSession,
            IAlbumAnalytics albumAnalytics,
            IUiFactory uiFactory,
            ICreateSetControllerCommand createSetControllerCommand,
            IStickerSetSynchonizer stickerSetSynchonizer,
            AlbumSetPageParameters parameters)
        {
            _setViewModelFactory = setViewModelFactory;
            _stickersTableFormatter = stickersTableFormatter;
            _albumResourcesPathResolver = albumResourcesPathResolver;
            _albumNavigationStateHolder = albumNavigationStateHolder;
            _overlayFactory = overlayFactory;
            _albumFacade = albumFacade;
            _albumSession = albumSession;
            _albumAnalytics = albumAnalytics;
            _uiFactory = uiFactory;
            _createSetControllerCommand = createSetControllerCommand;
            _stickerSetSynchonizer = stickerSetSynchonizer;
            _parameters = parameters;
        }

        /// <summary>
        /// Exposes the subclass-typed view through the base page contract.
        /// </summary>
        public override IAlbumPageView PageView => View;

        protected override void OnInitialize()
        {
            // The content path depends on the album id and the Set page, so each album can have
            // its own layout.
            View = _uiFactory.Create<TView>(
                _albumResourcesPathResolver.GetPageContentPath(_albumSession.AlbumId, AlbumPage.Set));
            // InitializeAlbum needs View for its frame pulse and navigation, so View is created
            // first.
            InitializeAlbum();
        }

        protected override async void OnStart()
        {
            View.BackClicked += OnBackClicked;
            View.CloseClicked += OnCloseClicked;
            View.ItemClicked += OnItemClicked;
            View.Appeared += OnAppeared;
            // The handler is attached before any await, so a countdown started later cannot stop
            // unobserved.
            _expirationCountdown.Stopped += OnExpirationCountdownStopped;

            // The handle returned by Show is disposed when the block is left, whether the
            // background task finishes or throws.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                await TaskUtils.Run(() =>
                {
                    // The status is checked once here; the table config cannot change while the
                    // page stays open.
                    var viewOnlyMode =
                        _albumFacade.GetStatus(_albumSession.AlbumId) == AlbumStatus.ViewOnly;
                    View.InitializeStickersTable(viewOnlyMode ? StickerViewConfigViewOnlyMode : StickerViewConfig,
                        _stickersTableFormatter.Columns, _stickersTableFormatter.Rows);
                });
            }

            // The controller may have stopped during the await; the table is only filled if it is
            // still alive.
            if (IsControllerAlive)
            {
                // Stickers come from InitialSetId, the same id InitializeAlbum used to pick the
                // current set.
                _stickersTableModel = new StickersTableModel(CreateStickers(_parameters.InitialSetId),
                    _stickersTableFormatter.Rows, _stickersTableFormatter.Columns);
                View.StickersDataModel = _stickersTableModel;
                // Tagged AppearStatic for the first fill, unlike AppearAnimated for navigation and
                // SetData for invalidation.
                View.ShowStickers(_currentSetViewModel, StickerTag.AppearStatic);
                // Started only after the table model exists, because the countdown's stop handler
                // calls InvalidateSet, which updates that model.
                ProcessAlbumExpiration();
            }
        }

        /// <summary>
        /// Mirrors the subscriptions made in OnStart.
        /// </summary>
        protected override void OnStop()
        {
            View.BackClicked -= OnBackClicked;
            View.CloseClicked -= OnCloseClicked;
            View.ItemClicked -= OnItemClicked;
            View.Appeared -= OnAppeared;
            // The handler is detached before Stop, so stopping the countdown here cannot run
            // InvalidateSet on a page that is going away.
            _expirationCountdown.Stopped -= OnExpirationCountdownStopped;
            _expirationCountdown.Stop();
        }

        /// <summary>
        /// With three just-completed sets of which one is already marked in the session, two
        /// animations play and all three end up marked.
        /// </summary>
        private void OnAppeared()
        {
            // Each set is marked as just completed before its animation plays, so the animation
            // shows once per set.
            foreach (var setViewModel in _setViewModels.Where(vm =>
                vm.State == CompletionState.JustCompleted && !_albumSession.IsSetCompletionMarked(vm.Id, AlbumPage.Set)))
            {
                _albumSession.MarkSetCompletion(setViewModel.Id, AlbumPage.Set);
                View.ShowJustCompletedAnimation(setViewModel);
            }
        }

        /// <summary>
        /// The countdown was built on View.FramePulse and is disposed before the view.
        /// </summary>
        protected override void OnDispose()
        {
            _expirationCountdown.Dispose();
            View.Dispose();
        }

        /// <summary>
        /// A ChangeSetEvent is always reported as handled, even for a mode the switch does not
        /// list; every other event goes to the base class.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is ChangeSetEvent changeSetEvent)
            {
                switch (changeSetEvent.Mode)
                {
                    // Initialization applies the set with a static effect but, unlike Navigation,
                    // neither rebuilds the stickers nor updates the navigation state.
                    case ChangeSetMode.Initialization:

                        SetAlbumSetData(changeSetEvent.ViewModel, AppearanceEffect.Static);
                        SendCurrentSetIsSeen();
                        break;
                    case ChangeSetMode.Navigation:
                        // The set being left is marked before NavigateToSet replaces
                        // _currentSetViewModel; in the other order the new set would be marked.
                        MarkCurrentSetAsSeen();
                        NavigateToSet(changeSetEvent.ViewModel);
                        SendCurrentSetIsSeen();
                        break;
                }

                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Rebuilds the current set's stickers in place and redraws them; also callable from
        /// subclasses.
        /// </summary>
        protected void InvalidateSet()
        {
            _stickersTableModel.UpdateItems(CreateStickers(_currentSetViewModel.Id));
            View.ShowStickers(_currentSetViewModel, StickerTag.SetData);
        }

        /// <summary>
        /// Returns the stickers of one set, before the formatter arranges them into table items.
        /// </summary>
        protected abstract StickerViewModel[] CreateStickerViewModels(int setId);

        /// <summary>
        /// An override that skips the base call leaves _currentSetViewModel unchanged, so later
        /// stickers, clicks and seen-marking would keep using the old set.
        /// </summary>
        protected virtual void SetAlbumSetData(SetViewModel viewModel, AppearanceEffect effect)
        {
            _currentSetViewModel = viewModel;
            View.SetAlbumSetData(viewModel, effect);
        }

        protected abstract Task OnStickerClickedAsync(StickerViewModel model, int setId);

        /// <summary>
        /// Both close and back pass through here, so the set on screen is always marked as seen
        /// before the controller completes.
        /// </summary>
        protected void CompleteSet(AlbumControllerResultBase result)
        {
            MarkCurrentSetAsSeen();
            Complete(result);
        }

        private void OnCloseClicked()
        {
            CompleteSet(CloseControllerResult.Default);
        }

        /// <summary>
        /// Back is reported to analytics and leads to the main page, while close only closes.
        /// </summary>
        private void OnBackClicked()
        {
            _albumAnalytics.ReportBackClicked(AlbumPage.Set);
            CompleteSet(GoToMainPageControllerResult.Default);
        }

        /// <summary>
        /// Only StickerViewModel items are forwarded; other table items are ignored, and the set id
        /// is read at click time.
        /// </summary>
        private async void OnItemClicked(Index index)
        {
            if (_stickersTableModel.GetSticker(index) is StickerViewModel stickerViewModel)
            {
                await OnStickerClickedAsync(stickerViewModel, _currentSetViewModel.Id);
            }
        }

        private void InitializeAlbum()
        {
            // The countdown ticks on the view's frame pulse, so View must already exist.
            _expirationCountdown =
                new Countdown(View.FramePulse, ExpirationCountdownUpdateInterval, ExpirationCountdownTreshold);

            // The facade is asked for the status again in OnStart and ProcessAlbumExpiration
            // rather than reusing this answer.
            _setViewModels = _setViewModelFactory.Create(_albumSession.Album);
            // Throws if no set has InitialSetId; the parameters must name a set that exists.
            _currentSetViewModel = _setViewModels.First(vm => vm.Id == _parameters.InitialSetId);
            // The navigation controller gets this controller, the view, the current set and all
            // sets.
            _createSetControllerCommand.CreateAndAddNavigationController(this, View, _currentSetViewModel,
                _setViewModels);
            if (_albumFacade.GetStatus(_albumSession.AlbumId) == AlbumStatus.ViewOnly)
            {
                View.SetViewOnlyMode();
            }
            else
            {
                // When the album is already view-only there is no future switch time to show.
                if (_albumFacade.TryGetViewOnlyInTime(_albumSession.AlbumId, out var dateTime))
                {
                    View.SetViewOnlyModeIn(dateTime);
                }
            }

            // The round label is shown only when recompletion is enabled for the session.
            if (_albumSession.IsRecompleteEnabled)
            {
                View.ShowRound(_albumSession.RecompleteRound);
            }
        }

        private void NavigateToSet(SetViewModel viewModel)
        {
            // The stickers are rebuilt before SetAlbumSetData, which reads the id of the previous
            // set until it runs.
            _stickersTableModel.UpdateItems(CreateStickers(viewModel.Id));
            View.ShowStickers(viewModel, StickerTag.AppearAnimated);
            // Records the new set's id as the current navigation state before the set data is
            // applied.
            _albumNavigationStateHolder.SetCurrent(NavigationState.CreateSet(viewModel.Id));
            SetAlbumSetData(viewModel, AppearanceEffect.Animated);
        }

        private StickerViewModelBase[] CreateStickers(int setId)
        {
            // The formatter lays the subclass's view models out as table items for the rows and
            // columns it defines.
            return _stickersTableFormatter.Format(CreateStickerViewModels(setId));
        }

        /// <summary>
        /// Sends the set now current; Initialization and Navigation both call this after the set
        /// has changed.
        /// </summary>
        private void SendCurrentSetIsSeen()
        {
            _stickerSetSynchonizer.SendSetIsSeen(_currentSetViewModel.Id);
        }

        /// <summary>
        /// Marks the set still current, so callers use it for the set being left: on navigation and
        /// when completing.
        /// </summary>
        private void MarkCurrentSetAsSeen()
        {
            _stickerSetSynchonizer.MarkSetAsSeen(_currentSetViewModel.Id);
        }

        /// <summary>
        /// Requires the status to be Open, not merely other than ViewOnly, and also requires a
        /// known view-only time.
        /// </summary>
        private void ProcessAlbumExpiration()
        {
            // The countdown runs only for open albums that have a view-only time.
            if (_albumFacade.GetStatus(_albumSession.AlbumId) == AlbumStatus.Open &&
                _albumFacade.TryGetViewOnlyInTime(_albumSession.AlbumId, out var viewOnlyInTime))
            {
                _expirationCountdown.Start(viewOnlyInTime);
            }
        }

        private void OnExpirationCountdownStopped(TimeSpan timeSpan)
        {
            // When the countdown stops, the stickers are rebuilt so they show the album's new
            // state.
            InvalidateSet();
        }
    }
}
