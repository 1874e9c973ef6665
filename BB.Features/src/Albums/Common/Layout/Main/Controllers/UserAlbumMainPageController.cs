/*
 * Main page controller for the user's own album. On top of the shared base it adds an action bar
 * child controller, trophy visibility and the recomplete button. It routes rules and magic wheel
 * events to navigation results after reporting analytics, and registers a second Appeared and
 * DataChanged handler beside the base ones. On a data change it resets the view and rebuilds the
 * action bar, trophy and recomplete state.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout.Common.Controllers;
using BB.Features.Albums.Common.Layout.Common.Controllers.Results;
using BB.Features.Albums.Common.Layout.Main.Views;
using BB.Features.Albums.Common.Layout.Set;
using BB.Features.Albums.Common.Recomplete;
using BB.Features.Albums.Common.Status;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Views;
using Core;

namespace BB.Features.Albums.Common.Layout.Main.Controllers {
  internal class UserAlbumMainPageController : AlbumMainPageControllerBase<IUserAlbumMainPageView> {
    /// <summary>
    /// Kept here as well because the base class holds its copies privately.
    /// </summary>
    private readonly AlbumSession _albumSession;
    private readonly ICreateControllerCommand _createControllerCommand;
    private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
    private readonly IOpenAlbumRecompleteCommand _openAlbumRecompleteCommand;
    private readonly IUserAlbumAnalytics _albumAnalytics;

    private ControllerBase _actionBarController;

    public UserAlbumMainPageController(ISetViewModelFactory setViewModelFactory,
                                       IAlbumFacade albumFacade,
                                       AlbumSession albumSession,
                                       IUserAlbumAnalytics albumAnalytics,
                                       IAlbumResourcesPathResolver albumResourcesPathResolver,
                                       BB.Assets.IUiFactory uiFactory,
                                       ICreateControllerCommand createControllerCommand,
                                       IFeaturedTriggeringSystem featuredTriggeringSystem,
                                       IOpenAlbumRecompleteCommand openAlbumRecompleteCommand) :
      base(setViewModelFactory,
           albumFacade,
           albumSession,
           albumAnalytics,
           albumResourcesPathResolver,
           uiFactory) {
      _albumSession = albumSession;
      _createControllerCommand = createControllerCommand;
      _featuredTriggeringSystem = featuredTriggeringSystem;
      _openAlbumRecompleteCommand = openAlbumRecompleteCommand;
      _albumAnalytics = albumAnalytics;
    }

    protected override void OnInitialize() {
      // Must come first: the base creates View, which every following step uses.
      base.OnInitialize();

      InitializeActionBar();
      InitializeTrophy();
      InitializeRecomplete();
    }

    protected override void OnStart() {
      base.OnStart();

      // The base subscribed its own Appeared handler in base.OnStart, so on appearance the base
      // handler runs first, then this one.
      View.Appeared += OnAppeared;
      View.TrophyView.InfoClicked += OnTrophyInfoClicked;
      View.RecompleteView.Clicked += RecompleteViewOnClicked;

      _albumSession.DataChanged += UserMainPageOnDataChanged;
    }

    protected override void OnStop() {
      _albumSession.DataChanged -= UserMainPageOnDataChanged;

      View.RecompleteView.Clicked -= RecompleteViewOnClicked;
      View.TrophyView.InfoClicked -= OnTrophyInfoClicked;
      View.Appeared -= OnAppeared;

      // Calling the base last mirrors OnStart, undoing the subclass subscriptions before the base
      // ones.
      base.OnStop();
    }

    /// <summary>
    /// Returning true marks the event as handled; any other event goes to the base.
    /// </summary>
    protected override bool HandleEvent(IEvent e) {
      switch (e) {
        case RulesButtonClickedEvent _:
          HandleRulesButtonClickedEvent();
          return true;
        case MagicWheelButtonClickedEvent _:
          HandleMagicWheelButtonClicked();
          return true;
      }

      return base.HandleEvent(e);
    }

    private void HandleRulesButtonClickedEvent() {
      _albumAnalytics.ReportOpenPageClicked(AlbumPage.Rules);
      Complete(GoToRulesControllerResult.GoToAlbumRules);
    }

    private void HandleMagicWheelButtonClicked() {
      _albumAnalytics.ReportOpenPageClicked(AlbumPage.Crafting);
      Complete(GoToCraftingControllerResult.Default);
    }

    private void InitializeActionBar() {
      var parameters = new ActionBarController.Parameters(View.ActionBar);
      // The child controller is created with this controller as parent and kept, so a data change
      // can remove it before adding a new one.
      _actionBarController = _createControllerCommand.CreateAndAddController<ActionBarController, ActionBarController.Parameters>(this, parameters);
    }

    private void InitializeTrophy() {
      if (_albumSession.Album.tangible_trophy) {
        View.TrophyView.Show();
      }
      else {
        View.TrophyView.Hide();
      }
    }

    private void InitializeRecomplete() {
      // Without recompletion the button hides. A Completed album shows it statically,
      // JustCompleted waits for OnAppeared to animate it in, and other states leave it unchanged.
      if (!_albumSession.CanRecomplete) {
        View.RecompleteView.Hide();
        return;
      }

      switch (_albumSession.AlbumCompletion) {
        case CompletionState.Completed:
          View.RecompleteView.Show(AppearanceEffect.Static);
          break;
      }
    }

    private void OnAppeared() {
      if (!_albumSession.CanRecomplete) {
        return;
      }

      switch (_albumSession.AlbumCompletion) {
        case CompletionState.JustCompleted:
          View.RecompleteView.Show(AppearanceEffect.Animated);
          break;
      }
    }

    private async void OnTrophyInfoClicked() {
      await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.AlbumTrophyInfo, this);
    }

    private async void RecompleteViewOnClicked() {
      _albumAnalytics.ReportRecompleteClicked();
      // The command receives a callback that animates the progress reset, plus the recompletion
      // reward; the page closes only when the command completes with CloseAlbum.
      var result = await _openAlbumRecompleteCommand.ExecuteAsync(this, () => View.ResetProgressAnimatedAsync(), _albumSession.Album.recompletion.reward);
      if (result.IsCompleted && result.Result == RecompleteResult.CloseAlbum) {
        Complete(CloseControllerResult.Default);
      }
    }

    private void UserMainPageOnDataChanged() {
      View.Reset();

      // Removing the old action bar controller before InitializeActionBar creates another keeps
      // just one per page.
      RemoveController(_actionBarController);
      InitializeActionBar();
      InitializeTrophy();
      InitializeRecomplete();
    }
  }
}
