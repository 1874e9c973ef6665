/*
 * Controls the leaderboard page. On initialize it creates the page, its background and a child
 * tabs controller. On start it subscribes to the buttons and loads a banner in the background. It
 * waits for ChefLeaderBoardTabsReadyEvent, then shows the rules popup if the tutorial step is
 * still open, shows the page and raises LeaderBoardPageShowed. A
 * ChefLeaderBoardRequestChangeClassAnimationEvent plays the class-change animation under an
 * invisible overlay. Async work checks whether the controller is still alive after each await, and
 * it is cancelled through StopToken.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.Chef.Popup.Common.FeatureBanners;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Leaderboard.Rules;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using Core;
using Core.Utils;
using Monosyne;

#nullable enable

namespace BB.Features.Chef.Popup.Leaderboard
{
    internal class ChefLeaderboardPageController : ChefPageControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IChefLeaderBoardViewsFactory _viewsFactory;
        private readonly ChefSession _chefSession;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefBannersProvider _bannersProvider;
        private readonly IShowLeaderBoardRulesPopupCommand _showLeaderBoardRulesPopupCommand;
        private readonly ITutorialFacade _tutorialFacade;
        private readonly IChefLeaderBoardChangeClassAnimator _changeClassAnimator;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly IChefNavigationService _navigationService;
        private readonly ChefLeaderBoardPageParameters _parameters;

        private IChefLeaderboardPage? _page;

        public override IChefPage? Page => _page;

        public ChefLeaderboardPageController
        (
            NavigationStack navigationStack,
            ICreateControllerCommand createControllerCommand, 
            IChefLeaderBoardViewsFactory viewsFactory, 
            ChefSession chefSession, 
            IChefAnalytics chefAnalytics,
            IChefBannersProvider bannersProvider,
            IShowLeaderBoardRulesPopupCommand showLeaderBoardRulesPopupCommand,
            ITutorialFacade tutorialFacade,
            IChefLeaderBoardChangeClassAnimator changeClassAnimator,
            IOverlayFactory overlayFactory,
            ChefEventAggregator chefEventAggregator,
            IChefNavigationService navigationService,
            ChefLeaderBoardPageParameters parameters,
            IChefNavigationHolder navigationHolder
        ) : base(navigationStack, navigationHolder)
        {
            _createControllerCommand = createControllerCommand;
            _viewsFactory = viewsFactory;
            _chefSession = chefSession;
            _chefAnalytics = chefAnalytics;
            _bannersProvider = bannersProvider;
            _showLeaderBoardRulesPopupCommand = showLeaderBoardRulesPopupCommand;
            _tutorialFacade = tutorialFacade;
            _changeClassAnimator = changeClassAnimator;
            _overlayFactory = overlayFactory;
            _chefEventAggregator = chefEventAggregator;
            _navigationService = navigationService;
            _parameters = parameters;
        }

        protected override void OnInitialize()
        {
            // The page must exist before anything else, because the background and the tabs
            // controller are attached to its placeholders.
            _page = _viewsFactory.CreatePage();

            CreateAndAddBackground();

            // The tabs controller receives the leaderboards model from the parameters and is
            // mounted into the page's tabs placeholder.
            _createControllerCommand.CreateAndAddController<ChefLeaderboardPageTabsController, Domain.Models.ChefLeaderBoardsModel>
            (
                this,
                _parameters.LeaderBoardsModel,
                null,
                null,
                _page!.TabsPlaceholder
            );
        }

        protected override void OnStart()
        {
            base.OnStart();
            _page!.CloseClicked += OnCloseClicked;
            _page!.InfoClicked += OnInfoClicked;
            // The banner task is not awaited, so OnStart returns at once and the banner appears
            // whenever it finishes loading.
            CreateAndAddBannerAsync();
        }

        protected override void OnStop()
        {
            _page!.CloseClicked -= OnCloseClicked;
            _page!.InfoClicked -= OnInfoClicked;
            // Clearing LeaderBoardPageShowed on stop drops every handler registered on it, not
            // just this controller's.
            _chefEventAggregator.LeaderBoardPageShowed.Clear();
            base.OnStop();
        }

        /// <summary>
        /// Both leaderboard events are consumed here and return true. Any other event goes to the
        /// base handler.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is ChefLeaderBoardTabsReadyEvent)
            {
                ShowPageAndRules();
                return true;
            }
            
            if (e is ChefLeaderBoardRequestChangeClassAnimationEvent requestChangePositionStatusEvent)
            {
                ShowChangeClassAnimation(requestChangePositionStatusEvent.StartAnimationPosition);
                return true;
            }

            return base.HandleEvent(e);
        }

        protected override void OnDispose() => _page!.Dispose();

        /// <summary>
        /// The hide animation completes before navigation leaves the page.
        /// </summary>
        protected override async void GetBack()
        {
            await _page!.HideAsync();
            _navigationService.NavigateBack();
        }

        private void OnCloseClicked()
        {
            _chefAnalytics.SendLeaderBoardExitButtonClicked(_chefSession.Id);
            GetBack();
        }
        private void OnInfoClicked()
        {
            _chefAnalytics.SendLeaderBoardInfoButtonClicked(_chefSession.Id);
            ShowRulesAsync();
        }

        /// <summary>
        /// On the first visit the rules popup is shown before the page. The tutorial step completes
        /// only when the popup command returns true, so an unsuccessful result leaves the step open
        /// and the rules appear again next time.
        /// </summary>
        private async void ShowPageAndRules()
        {
            if (!_tutorialFacade.IsStepCompleted(TutorialStepId.ChefLeaderBoardRulesStep))
            {
                if(await ShowRulesAsync()) _tutorialFacade.CompleteStep(TutorialStepId.ChefLeaderBoardRulesStep);
            }

            // The controller can be stopped while the rules popup is awaited. This check keeps a
            // dead controller from showing the page or raising the event.
            if (IsControllerDead) return;

            await _page!.ShowAsync();
            _chefEventAggregator.LeaderBoardPageShowed.Raise();
        }

        /// <summary>
        /// The child view context is disposed once the popup command finishes, whatever its result.
        /// </summary>
        private async Task<bool> ShowRulesAsync()
        {
            using IViewContext childViewContext = ViewContext.CreateChild();
            return await _showLeaderBoardRulesPopupCommand.ExecuteAsync(childViewContext, StopToken);
        }

        private async Task CreateAndAddBannerAsync()
        {
            // The provider may return null. In that case a default banner is created from the
            // views factory.
            IContentView? bannerView = await _bannersProvider.GetLeaderBoardBannerAsync(this, StopToken);

            if (IsControllerAlive)
            {
                if(bannerView == null)
                {
                    OperationResult<UiControl> bannerViewResult = await _viewsFactory.CreateBannerAsync(StopToken);

                    // A creation result that is not completed, such as one cancelled by StopToken,
                    // leaves the banner placeholder empty.
                    if (!bannerViewResult.IsCompleted)
                        return;

                    // The controller may have died during creation. The new banner is then
                    // disposed here, because nothing else would take ownership of it.
                    if (IsControllerDead)
                    {
                        bannerViewResult.Result.Dispose();
                        return;
                    }

                    bannerView = bannerViewResult.Result;
                }

                _page!.BannerPlaceholder.AddChild(bannerView);
            }
        }

        private void CreateAndAddBackground()
        {
            IContentView background = _viewsFactory.CreateBackground();
            _page!.AddBackground(background);
        }

        private async void ShowChangeClassAnimation(Vector2D startAnimationPosition)
        {
            // The invisible overlay is shown for the whole animation and removed when the using
            // block ends, on success or cancellation alike.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                // The event and the session flag are set only when the animator reports the
                // animation ran, not when its loading was cancelled.
                if (await _changeClassAnimator.AnimateAsync(_page!.ChangeClassPlaceholder, startAnimationPosition, StopToken))
                {
                    _chefEventAggregator.LeaderBoardChangeClassAnimationShowed.Raise();
                    _chefSession.LeaderBoardConfig.ChefClassLevelUpAnimationShowed = true;
                }
            }
        }
    }
}
