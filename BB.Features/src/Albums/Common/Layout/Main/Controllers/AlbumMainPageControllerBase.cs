/*
 * Shared controller for an album's main page. OnInitialize creates the view from the album's page
 * content path and fills it through InitializeAlbum. InitializeAlbum rebuilds the set view models
 * and pushes badge, progress, set data, view-only state, header and recomplete round, and it
 * reruns on each session DataChanged. OnStart and OnStop subscribe and unsubscribe events in
 * mirrored order. OnAppeared plays progress, completion and per-set unlock animations, and close
 * or set clicks complete the controller with a navigation result.
 */
using System;
using System.Linq;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout.Common.Controllers.Results;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Layout.Main.Views;
using BB.Features.Albums.Common.Layout.Set;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Status;
using BB.Features.Views;
using BB.Utils;

namespace BB.Features.Albums.Common.Layout.Main.Controllers {
  internal abstract class AlbumMainPageControllerBase<TView> : AlbumPageControllerBase
  where TView : IAlbumMainPageView {
    /// <summary>
    /// Header reward shown when the album has no completion prize.
    /// </summary>
    private const Int32 DefaultRewardAmount = 0;

    private readonly ISetViewModelFactory _setViewModelFactory;
    private readonly IAlbumFacade _albumFacade;
    private readonly AlbumSession _albumSession;
    private readonly IAlbumAnalytics _albumAnalytics;
    private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
    private readonly BB.Assets.IUiFactory _uiFactory;

    /// <summary>
    /// Rebuilt by every InitializeAlbum call and read by OnAppeared, so OnInitialize must run
    /// before the view appears.
    /// </summary>
    private SetViewModel[] _setViewModels;

    /// <summary>
    /// Null until OnInitialize creates it; PageView returns this field, and subclasses add their
    /// own handlers to it.
    /// </summary>
    protected TView View;

    protected AlbumMainPageControllerBase(ISetViewModelFactory setViewModelFactory,
                                          IAlbumFacade albumFacade,
                                          AlbumSession albumSession,
                                          IAlbumAnalytics albumAnalytics,
                                          IAlbumResourcesPathResolver albumResourcesPathResolver,
                                          BB.Assets.IUiFactory uiFactory) {
      _setViewModelFactory = setViewModelFactory;
      _albumFacade = albumFacade;
      _albumSession = albumSession;
      _albumAnalytics = albumAnalytics;
      _albumResourcesPathResolver = albumResourcesPathResolver;
      _uiFactory = uiFactory;
    }

    public override IAlbumPageView PageView => View;

    protected override void OnInitialize() {
      // The view must exist before InitializeAlbum runs, since that method writes straight into
      // it.
      View = _uiFactory.Create<TView>(_albumResourcesPathResolver.GetPageContentPath(_albumSession.AlbumId, AlbumPage.Main));

      InitializeAlbum();
    }

    protected override void OnStart() {
      View.Appeared += OnAppeared;
      View.CloseClicked += OnCloseClicked;
      View.SetClicked += OnSetClicked;
      View.ViewOnlyModeStarted += ViewOnViewOnlyModeStarted;

      _albumSession.DataChanged += MainPageOnDataChanged;
    }

    protected override void OnStop() {
      _albumSession.DataChanged -= MainPageOnDataChanged;

      View.ViewOnlyModeStarted -= ViewOnViewOnlyModeStarted;
      View.SetClicked -= OnSetClicked;
      View.CloseClicked -= OnCloseClicked;
      View.Appeared -= OnAppeared;

      // Only an album in the JustCompleted state is marked, once the page stops.
      if (_albumSession.AlbumCompletion == CompletionState.JustCompleted) {
        _albumSession.MarkUserSeenAlbumCompletedAnimation();
      }
    }

    protected override void OnDispose() {
      View.Dispose();
    }

    private void OnAppeared() {
      var initialProgress = 0.0;

      // InProgress animates the bar to the current progress and JustCompleted plays the completion
      // animation. Completed gets nothing here because InitializeAlbum already set its progress
      // statically.
      switch (_albumSession.AlbumCompletion) {
        case CompletionState.InProgress:
          initialProgress = _albumSession.Album.progress.album;
          View.SetAlbumProgress(initialProgress, AppearanceEffect.Animated);
          break;
        case CompletionState.JustCompleted:
          View.ShowCompletedAnimation();
          break;
      }

      // Each just-completed set gets its unlock animation, animated only if not yet marked for the
      // main page. It is then marked, so later passes through InitializeAlbum show it static.
      var justUnloadedSets = _setViewModels.Where(vm => vm.State == CompletionState.JustCompleted);
      foreach (var vm in justUnloadedSets) {
        var setId = vm.Id;
        var appearanceEffect = ResolveAppearanceEffect(setId);

        View.ShowSetUnlockedAnimation(vm, appearanceEffect);

        // Marking must follow ResolveAppearanceEffect; swapping the two lines would make every
        // unlock static.
        _albumSession.MarkSetCompletion(setId, AlbumPage.Main);
      }
    }

    private void OnCloseClicked() {
      Complete(CloseControllerResult.Default);
    }

    private void OnSetClicked(SetViewModel setViewModel) {
      _albumAnalytics.ReportOpenSetClicked(setViewModel.Id);
      Complete(new GoToSetControllerResult(setViewModel.Id));
    }

    /// <summary>
    /// Switches the header to its view-only variant without rebuilding the rest of the page.
    /// </summary>
    private void ViewOnViewOnlyModeStarted() {
      SetViewOnlyTitle();
    }

    private void MainPageOnDataChanged() {
      InitializeAlbum();
    }

    private AppearanceEffect ResolveAppearanceEffect(Int32 setId) {
      // Unmarked sets animate; for example, a set marked by an earlier OnAppeared comes back
      // Static.
      return !_albumSession.IsSetCompletionMarked(setId, AlbumPage.Main) ? AppearanceEffect.Animated : AppearanceEffect.Static;
    }

    private void InitializeAlbum() {
      _setViewModels = _setViewModelFactory.Create(_albumSession.Album);
      // Completed and just-completed albums show the badge and their stored progress without
      // animation.
      if (_albumSession.AlbumCompletion.In(CompletionState.JustCompleted, CompletionState.Completed)) {
        View.ShowCompletedBadge();
        View.SetAlbumProgress(_albumSession.Album.progress.album, AppearanceEffect.Static);
      }

      foreach (var vm in _setViewModels) {
        var appearanceEffect = ResolveAppearanceEffect(vm.Id);

        View.SetSetData(vm, appearanceEffect);
      }

      // A view-only album switches the view to that mode; otherwise, if the facade reports a time
      // until view-only, the view receives that time.
      if (_albumFacade.GetStatus(_albumSession.AlbumId) == AlbumStatus.ViewOnly) {
        View.SetViewOnlyMode();
      }
      else if (_albumFacade.TryGetViewOnlyInTime(_albumSession.AlbumId, out var inTime)) {
        View.SetViewOnlyModeIn(inTime);
      }

      // Status is read again to choose between the view-only and the regular header.
      if (_albumFacade.GetStatus(_albumSession.AlbumId) == AlbumStatus.ViewOnly) {
        SetViewOnlyTitle();
      }
      else {
        SetTitle();
      }

      if (_albumSession.IsRecompleteEnabled) {
        View.ShowRound(_albumSession.RecompleteRound);
      }
    }

    private void SetTitle() {
      switch (_albumSession.AlbumCompletion) {
        case CompletionState.InProgress:
          // A missing prizes object, completion list or first entry falls back to 0, which is cast
          // to Int64 for the header.
          var reward = _albumSession.Album.prizes?.album_completion?.FirstOrDefault()?.amount ?? DefaultRewardAmount;
          View.SetHeader((Int64) reward);
          break;
        case CompletionState.JustCompleted:
        case CompletionState.Completed:
          View.SetCompletedHeader();
          break;
      }
    }

    private void SetViewOnlyTitle() {
      switch (_albumSession.AlbumCompletion) {
        case CompletionState.InProgress:
          var reward = _albumSession.Album.prizes?.album_completion?.FirstOrDefault()?.amount ?? DefaultRewardAmount;
          View.SetViewOnlyHeader((Int64) reward);
          break;
        case CompletionState.JustCompleted:
        case CompletionState.Completed:
          View.SetCompletedHeader();
          break;
      }
    }
  }
}
