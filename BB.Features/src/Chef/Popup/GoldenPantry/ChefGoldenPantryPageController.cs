/*
 * Drives the golden pantry page of the Chef popup. OnInitialize resolves the page content path
 * from the session id, creates the page through the UI factory and has the initializer attach the
 * page's child controllers. OnStart blocks page input until the doors and show animations settle,
 * shows the tutorial once if its step is not completed, raises page events on the shared event
 * aggregator along the way, then starts a background download of the rules popup. The back action
 * and the close-page event both open an exit confirmation popup, and only a confirmed result
 * leaves the page. OnDispose releases the music registration and the page.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.Chef.Popup.GoldenPantry.Confirmation;
using BB.Features.Chef.Popup.GoldenPantry.Tutorial;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Infra.Coordinators;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt;
using Core.Utils;
using System;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.GoldenPantry
{
    class ChefGoldenPantryPageController : ChefPageControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;
        private readonly IChefPageControllersInitializer<IChefGoldenPantryPage> _controllersInitializer;
        private readonly IGoldenPantryPopupsOpener _goldenPantryPopupsOpener;
        private readonly ITutorialStepsRepository _tutorialStepsRepository;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefNavigationService _navigationService;
        /// <summary>
        /// Set in OnInitialize; Page, OnStart, OnDispose and the tutorial creation all read it and
        /// need OnInitialize to have run first.
        /// </summary>
        private IChefGoldenPantryPage _page;
        private IMusicPlaybackRegistration _musicPlaybackRegistration;

        public ChefGoldenPantryPageController(
            IUiFactory uiFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            IChefPageControllersInitializer<IChefGoldenPantryPage> controllersInitializer,
            NavigationStack navigationStack,
            IGoldenPantryPopupsOpener goldenPantryPopupsOpener,
            ITutorialStepsRepository tutorialStepsRepository,
            ICreateControllerCommand createControllerCommand,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
            IMusicCoordinator musicCoordinator,
            ChefEventAggregator eventAggregator,
            IChefNavigationService navigationService,
            IChefNavigationHolder navigationHolder) : base(navigationStack, navigationHolder)
        {
            _uiFactory = uiFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
            _controllersInitializer = controllersInitializer;
            _goldenPantryPopupsOpener = goldenPantryPopupsOpener;
            _tutorialStepsRepository = tutorialStepsRepository;
            _createControllerCommand = createControllerCommand;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _musicCoordinator = musicCoordinator;
            _eventAggregator = eventAggregator;
            _navigationService = navigationService;
        }

        public override IChefPage Page => _page;

        /// <summary>
        /// The page content path depends on both the session id and ChefPage.GoldenPantry. Child
        /// controllers are attached right after creation, so they exist before OnStart runs.
        /// </summary>
        protected override void OnInitialize()
        {
            var path = _chefResourcesPathResolver.GetPageContentPath(_chefSession.Id, ChefPage.GoldenPantry);
            _page = _uiFactory.Create<IChefGoldenPantryPage>(path, true);

            _controllersInitializer.Initialize(this, _page);
        }

        protected override async void OnStart()
        {
            base.OnStart();

            // Cleared on every start, before the first await, so it is reset even if the
            // controller is stopped during the animations.
            _chefSession.ShouldUsePantryPass = false;
            // Registered on the first start only and kept until dispose; released in OnDispose.
            if (_musicPlaybackRegistration == null)
            {
                _musicPlaybackRegistration = _musicCoordinator.RegisterUncontrolledPlayback();
            }
            _eventAggregator.GoldenPantryPageStarted.Raise();

            // The order matters: input stays blocked from the start, DoorsOpened is raised only
            // once the doors control reaches its "default" state, and events are unblocked only
            // after the show animation also reaches "default". The flow is tied to StopToken.
            await new Flow(StopToken, nameof(GoldenPantryPageShowingFlow))
                .WithVoid(() => _page.BlockEvents(true))
                .WithTask(_page.WaitForDoorsOpenedAsync)
                .WithVoid(() => _eventAggregator.GoldenPantryPageDoorsOpened.Raise())
                .WithTask(_page.WaitForPageShowedAsync)
                .WithVoid(() => _page.BlockEvents(false))
                .Run();
            // The controller can be stopped or disposed while the animations are awaited; this
            // check keeps the tutorial and later events from running on a dead controller.
            if (IsControllerDead)
            {
                return;
            }

            // The tutorial's result is not inspected: TutorialFinished is raised after any
            // outcome, including NotAvailable from a cancelled creation.
            if (!_tutorialStepsRepository.IsStepCompleted(TutorialStepId.ChefGoldenPantryTutorial))
            {
                await ShowTutorialAsync();
                _eventAggregator.GoldenPantryTutorialFinished.Raise();
            }

            // Checked again because the tutorial await can outlast the controller.
            if (IsControllerDead)
            {
                return;
            }

            _eventAggregator.GoldenPantryPageShown.Raise();

            // Started only after the page is shown and any tutorial is done; it is not awaited.
            BeginDownloadAdditionalResources();
        }

        protected override void OnDispose()
        {
            // The registration is still null if OnStart never ran, hence the null-tolerant
            // dispose.
            _musicPlaybackRegistration.DisposeIfNotNull();

            _page.Dispose();
        }

        protected override void GetBack()
        {
            HandleGoBack();
        }

        /// <summary>
        /// A close-page request is consumed here (true) and never reaches the base handler; every
        /// other event falls through to it.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is ChefGoldenPantryRequestClosePageEvent)
            {
                HandleGoBack();

                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// The popup gets its own child view context, disposed once the popup result is back. A
        /// cancelled or declined confirmation leaves the page open.
        /// </summary>
        private async void HandleGoBack()
        {
            using (var childContext = ViewContext.CreateChild())
            {
                var result = await _goldenPantryPopupsOpener.OpenExitConfirmationPopupAsync(this, childContext, StopToken);
                if (result.IsCompleted && result.Result == GoldenPantryPopupConfirmationResult.Confirmed)
                {
                    // In pantry-pass-only sessions a confirmed exit closes Chef entirely instead
                    // of navigating back one page.
                    if (_chefSession.Functionality == FunctionalityType.PantryPassOnly)
                    {
                        _navigationService.CloseChef();
                    }
                    else
                    {
                        _navigationService.NavigateBack();
                    }
                }
            }
        }

        /// <summary>
        /// Two steps: the tutorial controller is created under the page content with this
        /// ViewContext, then added as a child and awaited until it is removed with a
        /// TutorialResult. Cancellation at either step maps to NotAvailable.
        /// </summary>
        private async Task<TutorialResult> ShowTutorialAsync()
        {
            var createTutorialControllerResult = await _createControllerCommand.CreateControllerAsync<GoldenPantryTutorialController>(
                null,
                ViewContext,
                _page.Content,
                null,
                StopToken);
            if (createTutorialControllerResult.IsCancelled)
            {
                return TutorialResult.NotAvailable;
            }

            var addTutorialControllerResult = await _createControllerCommand.AddAndRemoveControllerAsync<TutorialResult>(
                this,
                createTutorialControllerResult.Result,
                StopToken);

            return addTutorialControllerResult.IsCancelled
                ? TutorialResult.NotAvailable
                : addTutorialControllerResult.Result;
        }

        private void BeginDownloadAdditionalResources()
        {
            // The download key is the content node key of the rules popup path for this session;
            // BeginDownload is fire-and-forget.
            var rulesPopupId = ResourceMetadataUtils.GetContentNodeKey(_chefResourcesPathResolver.GetGoldenPantryRulesPopupPath(_chefSession.Id));
            _downloadRemoteResourceCommand.BeginDownload(rulesPopupId, DownloadSettings.Default);
        }

        /// <summary>
        /// nameof(GoldenPantryPageShowingFlow) yields the identifier, which equals this value, so
        /// the flow name is "GoldenPantryPageShowingFlow" either way.
        /// </summary>
        private const string GoldenPantryPageShowingFlow = "GoldenPantryPageShowingFlow";
    }
}
