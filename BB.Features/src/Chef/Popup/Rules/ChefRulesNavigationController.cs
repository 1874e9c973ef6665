/*
 * Connects the rules navigation component to analytics. On start it subscribes to all four
 * component events and reports the main page as opened; on stop it removes the same handlers. Each
 * handler sends its analytics event before starting the matching transition. The returned tasks
 * are not awaited, so a handler returns as soon as the transition starts.
 */
using System;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Domain.Sessions;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Rules
{
    internal class ChefRulesNavigationController : ControllerBase
    {
        private readonly Func<ContainerNode, IChefRulesNavigationComponent> _rulesNavigationComponentFactory;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;

        private IChefRulesNavigationComponent _rulesNavigationComponent;

        public ChefRulesNavigationController(
            Func<ContainerNode, IChefRulesNavigationComponent> rulesNavigationComponentFactory,
            IChefAnalytics chefAnalytics,
            ChefSession chefSession)
        {
            _rulesNavigationComponentFactory = rulesNavigationComponentFactory;
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Built once over the Canvas; the same component is subscribed and unsubscribed on
            // every start and stop.
            _rulesNavigationComponent = _rulesNavigationComponentFactory(Canvas);
        }
        
        protected override void OnStart()
        {
            _rulesNavigationComponent.PageButtonClicked += OnPageButtonClicked;
            _rulesNavigationComponent.ClosePageButtonClicked += OnClosePageButtonClicked;
            _rulesNavigationComponent.InfoButtonClicked += OnInfoButtonClicked;
            _rulesNavigationComponent.CloseInfoButtonClicked += OnCloseInfoButtonClicked;
            // Sent on every start, not only the first, matching the component's initial main page.
            _chefAnalytics.SendRulesMainPageOpened(_chefSession.Id);
        }

        protected override void OnStop()
        {
            _rulesNavigationComponent.PageButtonClicked -= OnPageButtonClicked;
            _rulesNavigationComponent.ClosePageButtonClicked -= OnClosePageButtonClicked;
            _rulesNavigationComponent.InfoButtonClicked -= OnInfoButtonClicked;
            _rulesNavigationComponent.CloseInfoButtonClicked -= OnCloseInfoButtonClicked;
        }

        protected override void OnDispose()
        {
        }
        
        private void OnPageButtonClicked(int pageId)
        {
            _chefAnalytics.SendRulesPageOpened(_chefSession.Id, pageId);
            _rulesNavigationComponent.OpenPageAsync(pageId);
        }
        
        private void OnClosePageButtonClicked(int pageId)
        {
            // The got_it button's page index is not used here: any close returns to the main page
            // and is reported as a main page opening.
            _chefAnalytics.SendRulesMainPageOpened(_chefSession.Id);
            _rulesNavigationComponent.ClosePageAsync();
        }
        
        private void OnInfoButtonClicked(int infoPopupId)
        {
            _chefAnalytics.SendRulesInfoPopupOpened(_chefSession.Id, infoPopupId);
            _rulesNavigationComponent.ShowInfoAsync(infoPopupId);
        }

        private void OnCloseInfoButtonClicked(int infoPopupId)
        {
            // Closing an info popup sends no analytics event, unlike the other three actions.
            _rulesNavigationComponent.HideInfoAsync(infoPopupId);
        }
    }
}
