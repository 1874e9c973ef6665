/*
 * Builds and runs the pantry page for the current chef session. On initialization it loads the
 * page view from a path tied to the session id, then lets the initializer attach the child
 * controllers to that view. While the page is started it reports a page view to analytics and
 * listens for trade offer operations to finish; when they do, it may show a pantry pass popup. The
 * subscription made in OnStart is removed in OnStop and also inside the handler, so the popup
 * check runs at most once per start. Back navigation goes to the navigation service.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Pantry.Popups;

namespace BB.Features.Chef.Popup.Pantry
{
    internal class ChefPantryPageController : ChefPageControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;
        private readonly IChefPageControllersInitializer<IChefPantryPage> _controllersInitializer;
        private readonly IChefNavigationService _navigationService;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefGoldenPantryDataProvider _chefGoldenPantryDataProvider;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly IShowChefPantryPassHurryUpPopupCommand _showChefPantryPassHurryUpPopupCommand;
        private readonly IShowChefPantryPassExpiredPopupCommand _showChefPantryPassExpiredPopupCommand;
        private readonly ChefEventAggregator _chefEventAggregator;
        
        /// <summary>
        /// Null until OnInitialize creates it. Page and OnDispose read it without a check, so they
        /// rely on initialization having run first.
        /// </summary>
        private IChefPantryPage? _page;

        public ChefPantryPageController(
            IUiFactory uiFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            IChefPageControllersInitializer<IChefPantryPage> controllersInitializer,
            NavigationStack navigationStack,
            IChefNavigationService navigationService, 
            IChefAnalytics chefAnalytics,
            IChefNavigationHolder navigationHolder,
            IChefGoldenPantryDataProvider chefGoldenPantryDataProvider,
            IShowChefPantryPassHurryUpPopupCommand showChefPantryPassHurryUpPopupCommand,
            IShowChefPantryPassExpiredPopupCommand showChefPantryPassExpiredPopupCommand, 
            ChefEventAggregator chefEventAggregator) : base(navigationStack, navigationHolder)
        {
            _uiFactory = uiFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
            _controllersInitializer = controllersInitializer;
            _navigationService = navigationService;
            _chefAnalytics = chefAnalytics;
            _navigationHolder = navigationHolder;
            _chefGoldenPantryDataProvider = chefGoldenPantryDataProvider;
            _showChefPantryPassHurryUpPopupCommand = showChefPantryPassHurryUpPopupCommand;
            _showChefPantryPassExpiredPopupCommand = showChefPantryPassExpiredPopupCommand;
            _chefEventAggregator = chefEventAggregator;
        }

        public override IChefPage Page => _page;
        protected override void OnInitialize()
        {
            // The content path is resolved per session id and page kind, so each session can load
            // its own asset for the Pantry page.
            _page = _uiFactory.Create<IChefPantryPage>(
                _chefResourcesPathResolver.GetPageContentPath(_chefSession.Id, ChefPage.Pantry));
            // Child controllers are attached only after the page exists, because the initializer
            // passes page.Content to each of them.
            _controllersInitializer.Initialize(this, _page);
        }

        protected override void OnStart()
        {
            base.OnStart();
            _chefAnalytics.SendPantryPageViewed(_chefSession.Id);
            // The subscription lasts only while the page is started. OnStop undoes it, and so does
            // the handler after its first call.
            _chefEventAggregator.TradeOfferOperationsCompleted.Subscribe(OnTradeOfferOperationsCompleted);
        }

        protected override void OnStop()
        {
            // Mirrors the subscription in OnStart, so the handler cannot run while the page is
            // stopped.
            _chefEventAggregator.TradeOfferOperationsCompleted.Unsubscribe(OnTradeOfferOperationsCompleted);
            base.OnStop();
        }

        protected override void OnDispose()
        {
            // Only the page view is released here. It assumes OnInitialize assigned _page.
            _page.Dispose();
        }
        
        protected override void GetBack()
        {
            _navigationService.NavigateBack();
        }
        
        /// <summary>
        /// Unsubscribing first means later completions during the same start are ignored. No popup
        /// is shown when the previously visited page was GoldenPantry. Otherwise the hurry-up popup
        /// takes priority over the expired popup, and when neither flag is set nothing is shown. A
        /// null PopupsData counts as false.
        /// </summary>
        private async void OnTradeOfferOperationsCompleted()
        {
            _chefEventAggregator.TradeOfferOperationsCompleted.Unsubscribe(OnTradeOfferOperationsCompleted);
            if (_navigationHolder.PreviouslyVisitedPage != ChefPage.GoldenPantry)
            {
                if (_chefGoldenPantryDataProvider.Model.NeedToShowHurryUpPopup)
                {
                    // StopToken ties the popup to the controller's running period, so stopping the
                    // page can cancel a popup still in progress.
                    await _showChefPantryPassHurryUpPopupCommand.ExecuteAsync(
                        ViewContext,
                        _chefGoldenPantryDataProvider.Model.PantryPassToUseInHurryUpPopup,
                        StopToken);
                }
                else if (_chefGoldenPantryDataProvider.Model.PopupsData?.ShowTimesUpPopup ?? false)
                {
                    await _showChefPantryPassExpiredPopupCommand.ExecuteAsync(ViewContext, StopToken);
                }
            }
        }
    }
}
