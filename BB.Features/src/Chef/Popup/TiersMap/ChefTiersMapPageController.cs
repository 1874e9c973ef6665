/*
 * Controller of the tiers map page. OnInitialize builds the page and its splash-screen background
 * from paths resolved per session. OnStart requests the tiers map data and, when the request
 * completes, shows the tiers map popup over the page. It then navigates on according to session
 * flags. The showing mode comes from ChefTiersMapPageParameters and is passed unchanged to the
 * popup.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.TiersMapPopup;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.MonosyneExt;
using Core;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.TiersMap
{
    internal class ChefTiersMapPageController : ChefPageControllerBase
    {
        private readonly ChefSession _chefSession;
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IRequestChefGetTiersMapCommand _requestDataCommand;
        private readonly IChefTutorialStepsHolder _chefTutorialStepsHolder;
        private readonly ChefTiersMapShowingMode _showingMode;
        private readonly IChefNavigationService _navigationService;

        private IChefPage _page;

        public ChefTiersMapPageController(ChefTiersMapPageParameters parameters, NavigationStack navigationStack,
            ChefSession chefSession, IUiFactory uiFactory, IChefResourcesPathResolver pathResolver,
            ICreateControllerCommand createControllerCommand, IRequestChefGetTiersMapCommand requestDataCommand,
            IChefTutorialStepsHolder chefTutorialStepsHolder, IChefNavigationService navigationService,
            IChefNavigationHolder navigationHolder) : base(navigationStack, navigationHolder)
        {
            _chefSession = chefSession;
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _createControllerCommand = createControllerCommand;
            _requestDataCommand = requestDataCommand;
            _chefTutorialStepsHolder = chefTutorialStepsHolder;
            _navigationService = navigationService;
            _showingMode = parameters.ShowingMode;
        }

        public override IChefPage Page => _page;

        protected override void OnInitialize()
        {
            // Both the page content path and the splash-screen path are resolved from the session
            // Id.
            var page = _uiFactory.Create<IChefTiersMapPage>(_pathResolver.GetPageContentPath(_chefSession.Id, ChefPage.TiersMap));
            page.CreateBackground(_pathResolver.GetChefSplashScreenPath(_chefSession.Id));
            _page = page;
        }

        protected override async void OnStart()
        {
            base.OnStart();

            IOperationResult<ChefTiersMapModel> loadingResult;
            // The child view context lives only for the request and is disposed once the request
            // finishes.
            using (var childViewContext = ViewContext.CreateChild())
            {
                loadingResult = await _requestDataCommand.ExecuteAsync(childViewContext, StopToken);
            }

            // The controller may have been stopped or disposed while awaiting, and in that case
            // nothing more runs.
            if (IsControllerDead)
                return;

            if (loadingResult.IsCompleted)
            {
                var parameters = new ChefTiersMapPopupController.Parameters(loadingResult.Result, _showingMode);
                // Waits for the popup controller, drawn on this page's content, before moving on;
                // the navigation below runs only after this await returns.
                await _createControllerCommand.CreateAndAddControllerAsync<ChefTiersMapPopupController,
                    ChefTiersMapPopupController.Parameters, Unit>(this, parameters, viewContext: ViewContext.CreateChild(), canvas: _page.Content);
                if (IsControllerDead)
                    return;
            }
            else if (_chefTutorialStepsHolder.HasSteps)
            {
                // A failed request during a tutorial closes the chef screen. Without tutorial
                // steps, a failure falls through to the same navigation choice as a success.
                _navigationService.CloseChef();
                return;
            }

            // The order matters here. The pantry pass wins over the extra dish reward animation,
            // and the page returns to the previous one only when neither flag is set.
            if (_chefSession.ShouldUsePantryPass)
            {
                _navigationService.NavigateToPage(ChefPage.GoldenPantry);
            }
            else if (_chefSession.ShouldPlayExtraDishRewardAnimation)
            {
                _navigationService.NavigateToPage(ChefPage.Main);
            }
            else
            {
                _navigationService.NavigateBack();
            }
        }

        protected override void OnDispose()
        {
            _page.Dispose();
        }

        /// <summary>
        /// Back does nothing here, so the page is left through the navigation calls in OnStart.
        /// </summary>
        protected override void GetBack()
        {
        }
    }
}
