/*
 * Drives the main-page half of the shared chef background. On initialize it loads remote content
 * from a session-specific path into the view's placeholder. On start it may snap the background to
 * its main state, and while started it animates back to main whenever the kitchen closes. The
 * KitchenClosing subscription made in start is undone in stop, so restarting the controller does
 * not stack handlers.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Resources.Remote;
using BB.Features.Views;

namespace BB.Features.Chef.Popup.Main.Background
{
    internal class ChefMainPageBackgroundController : ControllerBase
    {
        private readonly ChefSession _chefSession;
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly IChefMainPageBackgroundView _backgroundView;

        public ChefMainPageBackgroundController(ChefSession chefSession, IChefMainPageBackgroundView backgroundView, IUiFactory uiFactory, IChefResourcesPathResolver pathResolver,
            ChefEventAggregator chefEventAggregator, IChefNavigationHolder navigationHolder)
        {
            _chefSession = chefSession;
            _backgroundView = backgroundView;
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _chefEventAggregator = chefEventAggregator;
            _navigationHolder = navigationHolder;
        }

        protected override void OnInitialize()
        {
            // Each session id resolves to its own background path. The created content view is
            // handed to the view, which adds it to its placeholder.
            var mainBackground = _uiFactory.Create<RemoteResourceContentView>(_pathResolver.GetMainBackgroundPath(_chefSession.Id));
            _backgroundView.SetMainBackground(mainBackground);
        }

        protected override void OnStart()
        {
            _chefEventAggregator.KitchenClosing.Subscribe(OnKitchenClosing);
            // Takes the instant jump only when the current page is not the kitchen and an earlier
            // navigation already happened. On the first navigation, or while the kitchen is
            // current, the background keeps whatever state it is in.
            if (_navigationHolder.CurrentPage != ChefPage.Kitchen && !_navigationHolder.IsFirstNavigation)
            {
                _backgroundView.GoToMain(AppearanceEffect.Static);
            }
        }

        protected override void OnStop()
        {
            _chefEventAggregator.KitchenClosing.Unsubscribe(OnKitchenClosing);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Runs only between start and stop. The animated effect plays the view's "back"
        /// transition, not the instant "static" state used on start.
        /// </summary>
        private void OnKitchenClosing()
        {
            _backgroundView.GoToMain(AppearanceEffect.Animated);
        }
    }
}
