/*
 * Builds and runs the chef popup page that holds both the main screen and the kitchen screen.
 * OnInitialize creates the page from the content path for the session's chef. It then creates four
 * child controllers: main, kitchen, background and headers. OnStart adds those children and
 * announces that the main page is ready, so OnInitialize must run first or the list is empty.
 * While running, the controller routes back presses between closing the kitchen and closing the
 * whole popup. It also turns dish clicks from its subtree into a dish change request on the event
 * aggregator.
 */
using System.Collections.Generic;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Kitchen;
using BB.Features.Chef.Popup.Main.Background;
using BB.Features.Chef.Popup.Main.Common;
using BB.Features.Chef.Popup.Main.Headers;
using BB.Features.Chef.Popup.Main.Headers.CookOffChallenge;
using BB.Features.Chef.Popup.Main.Headers.Regular;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using ContentSystem;
using BB.Assets;
using BB.Assets.Components;
using BB.Commands;
using BB.Features.Chef.Domain.Sessions;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main
{
    internal class ChefMainAndKitchenPageController : ChefPageControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly ChefMainPageParameters _chefMainPageParameters;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly IDynamicEffectsService _dynamicEffectsService;
        private readonly IChefNavigationService _navigationService;
        private readonly ICreateControllerCommand _createControllerCommand;
        /// <summary>
        /// Filled once in OnInitialize and handed to AddController in OnStart; nothing here removes
        /// entries.
        /// </summary>
        private readonly List<ControllerBase> _controllers = new List<ControllerBase>();
        private readonly IChefMainPagePlaceholderProvider _placeholderProvider;
        private readonly IChefTutorialStepsHolder _chefTutorialStepsHolder;
        private readonly ChefEventAggregator _eventAggregator;

        public ChefMainAndKitchenPageController(
            IUiFactory uiFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            ChefEventAggregator chefEventAggregator,
            ChefMainPageParameters chefMainPageParameters,
            IChefNavigationHolder navigationHolder,
            NavigationStack navigationStack,
            IDynamicEffectsService dynamicEffectsService,
            IChefNavigationService navigationService,
            ICreateControllerCommand createControllerCommand,
            IChefMainPagePlaceholderProvider placeholderProvider,
            IChefTutorialStepsHolder chefTutorialStepsHolder,
            ChefEventAggregator eventAggregator)
            : base(navigationStack, navigationHolder)
        {
            _uiFactory = uiFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
            _chefEventAggregator = chefEventAggregator;
            _chefMainPageParameters = chefMainPageParameters;
            _navigationHolder = navigationHolder;
            _dynamicEffectsService = dynamicEffectsService;
            _navigationService = navigationService;
            _createControllerCommand = createControllerCommand;
            _placeholderProvider = placeholderProvider;
            _chefTutorialStepsHolder = chefTutorialStepsHolder;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// The base class sees this combined page as the page it manages, so Page is null until
        /// OnInitialize has run.
        /// </summary>
        public override IChefPage Page => MainAndKitchenPage;
        protected IChefMainAndKitchenPage MainAndKitchenPage { get; private set; }

        protected override void OnInitialize()
        {
            // The content path depends on both the session id and ChefPage.Main, so each chef
            // session can load its own page layout.
            var ui = _chefResourcesPathResolver.GetPageContentPath(_chefSession.Id, ChefPage.Main);
            MainAndKitchenPage = _uiFactory.Create<IChefMainAndKitchenPage>(ui, true);
            // AddRange enumerates the lazy iterator right here. The children are therefore created
            // now, after MainAndKitchenPage is assigned, which the iterator reads for the canvases
            // and child pages.
            _controllers.AddRange(CreateChildControllers());

            // Dynamic effects are looked up relative to the folder that holds the page content,
            // not the content file itself.
            var ownFolderPath = PathUtils.GetFolderPath(ui);
            _dynamicEffectsService.ActivateDynamicEffects(MainAndKitchenPage.Content, ownFolderPath);
        }


        protected override void OnStart()
        {
            base.OnStart();
            // Children are added on start rather than on initialize, after the base start logic
            // has run.
            _controllers.ForEach(AddController);

            // MainPageStarted fires before PageReady(Main), so listeners of the second event can
            // rely on the first having fired.
            _chefEventAggregator.MainPageStarted.Raise();
            _chefEventAggregator.PageReady.Raise(ChefPage.Main);
        }


        protected override void OnStop()
        {
            // The base stop runs first; the reward request flag is cleared afterwards.
            base.OnStop();

            // reset the request only if we left the Chef popup or if it was the first opening of the Chef (because we didn't previously reset this request inside the aquarium screen)
            if (!_chefSession.IsCookingFlowInProgress || _chefTutorialStepsHolder.HasSteps)
            {
                _chefSession.ExtraDishRewardAnimationRequested = false;
            }
        }

        protected override void OnDispose()
        {
            // Only the page is disposed here; the child controllers were passed to AddController.
            MainAndKitchenPage.Dispose();
        }

        /// <summary>
        /// When the kitchen is showing, back closes only the kitchen and leaves the popup open; on
        /// any other page it closes the chef popup.
        /// </summary>
        protected override void GetBack()
        {
            if (_navigationHolder.CurrentPage == ChefPage.Kitchen)
            {
                // The close request is dispatched as an event rather than handled here, so
                // whichever controller owns the kitchen can react to it.
                DispatchDivingEvent(CloseKitchenRequestEvent.Default);
            }
            else
            {
                _navigationService.CloseChef();
            }
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Returning true marks the click as handled, so it does not reach the base handler.
            // The dish and source travel unchanged inside the raised event.
            if (e is DishClickedEvent dishClickedEvent)
            {
                _eventAggregator.DishChangeRequested.Raise(dishClickedEvent);
                return true;
            }
            
            // Every other event goes to the base handler.
            return base.HandleEvent(e);
        }

        /// <summary>
        /// Iterator, so each child is created only when the caller enumerates it, and again on
        /// every new enumeration.
        /// </summary>
        private IEnumerable<ControllerBase> CreateChildControllers()
        {
            // The main and kitchen controllers get the same SelectDishLocker, so a lock taken by
            // one blocks dish selection in the other.
            yield return _createControllerCommand.CreateController<ChefMainPageController, ChefMainPageController.Parameters>(
                new ChefMainPageController.Parameters(_chefMainPageParameters.SelectDishLocker, MainAndKitchenPage.MainPage),
                null, ViewContext, canvas: MainAndKitchenPage.Content);
            yield return _createControllerCommand.CreateController<ChefKitchenPageController, ChefKitchenPageController.Parameters>(
                new ChefKitchenPageController.Parameters(_chefMainPageParameters.SelectDishLocker, MainAndKitchenPage.KitchenPage),
                null, ViewContext, canvas: MainAndKitchenPage.Content);
            // The background draws into the placeholder provider's background slot instead of the
            // page content.
            yield return _createControllerCommand.CreateController<ChefMainAndKitchenPageBackgroundController>(
                null, ViewContext, canvas: _placeholderProvider.BackgroundPlaceholder);
            // The headers controller gets no canvas argument, unlike the other three children.
            yield return _createControllerCommand.CreateController<ChefHeadersController<ChefRegularHeaderController, ChefCookOffChallengeHeaderController>>(null, ViewContext);
        }
    }
}
