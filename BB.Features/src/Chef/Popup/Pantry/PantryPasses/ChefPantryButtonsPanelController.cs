/*
 * Drives a panel with a trade-offer button and a pantry-pass button, showing or hiding each from
 * session and golden pantry data. The component is built over the controller's Canvas in
 * OnInitialize. Handlers are attached in OnStart, detached in OnStop, and the component is
 * disposed in OnDispose, so OnInitialize must run before the others. Any chef data update reruns
 * the whole Setup, while a declined trade offer refreshes only the trade-offer button. Clicking
 * the pass button chooses which pass to show, stores it on the data provider and navigates to the
 * golden pantry page.
 */
using BB.Controllers;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Domain.Models;
using BB.Utils;
using System;
using Monosyne.Scene.V3;
using System.Linq;

namespace BB.Features.Chef.Popup.Pantry.PantryPasses
{
    internal class ChefPantryButtonsPanelController : ControllerBase
    {
        private readonly IChefGoldenPantryDataProvider _chefGoldenPantryDataProvider;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly ChefSession _chefSession;
        /// <summary>
        /// Factory that builds the panel component over a container node; it is invoked once, in
        /// OnInitialize.
        /// </summary>
        private readonly Func<ContainerNode, IChefPantryButtonsPanelComponent> _chefPantryPassesComponentFunc;
        private readonly IChefNavigationService _navigationService;
        /// <summary>
        /// Null until OnInitialize; OnStart, OnStop, OnDispose and every handler dereference it.
        /// </summary>
        private IChefPantryButtonsPanelComponent _component;

        public ChefPantryButtonsPanelController(
            IChefGoldenPantryDataProvider chefGoldenPantryDataProvider,
            ChefEventAggregator chefEventAggregator,
            ChefSession chefSession,
            Func<ContainerNode, IChefPantryButtonsPanelComponent> chefPantryPassesComponentFunc,
            IChefNavigationService navigationService)
        {
            _chefGoldenPantryDataProvider = chefGoldenPantryDataProvider;
            _chefEventAggregator = chefEventAggregator;
            _chefSession = chefSession;
            _chefPantryPassesComponentFunc = chefPantryPassesComponentFunc;
            _navigationService = navigationService;
        }

        protected override void OnInitialize()
        {
            _component = _chefPantryPassesComponentFunc.Invoke(Canvas);
        }

        protected override void OnStart()
        {
            _chefEventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);
            _component.TradeOfferButtonClicked += OnTradeOfferButtonClicked;
            _component.PantryPassButtonClicked += OnPantryPassButtonClicked;
            _chefEventAggregator.TradeOfferDeclined.Subscribe(OnTradeOfferDeclined);
            // Runs after the subscriptions so the panel shows its current state at once; later
            // changes arrive through OnChefDataUpdated and OnTradeOfferDeclined.
            Setup();
        }

        protected override void OnStop()
        {
            _component.TradeOfferButtonClicked -= OnTradeOfferButtonClicked;
            _component.PantryPassButtonClicked -= OnPantryPassButtonClicked;
            _chefEventAggregator.TradeOfferDeclined.Unsubscribe(OnTradeOfferDeclined);
            _chefEventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
        }

        protected override void OnDispose()
        {
            _component.Dispose();
        }

        private void Setup()
        {
            SetupTradeOfferButton();

            var pantryPassBenefit = _chefGoldenPantryDataProvider.Model.PantryPassBenefit;
            // The pass button is shown when at least one pass exists or a benefit exists, even if
            // none of them is active; the benefit is passed on as is and may be null.
            if (_chefGoldenPantryDataProvider.Model.PantryPasses.Count > 0 || pantryPassBenefit != null)
            {
                _component.ShowPantryPassButton();
                _component.SetPantryPasses(
                    _chefGoldenPantryDataProvider.Model.PantryPasses,
                    _chefGoldenPantryDataProvider.Model.PantryPassBenefit);
            }
            else
            {
                _component.HidePantryPassButton();
            }
        }

        private void OnTradeOfferDeclined()
        {
            SetupTradeOfferButton();
        }

        private void OnTradeOfferButtonClicked()
        {
            _chefEventAggregator.TradeOfferPopupShowRequested.Raise();
        }

        private void OnPantryPassButtonClicked()
        {
            var model = _chefGoldenPantryDataProvider.Model;

            ChefPantryPassModel currentPantryPass = null;
            // PantryPasses may be null here, in which case activePantryPasses is null too.
            var activePantryPasses = model.PantryPasses?.Where(x => x.IsActive);

            if (!activePantryPasses.IsNullOrEmpty())
            {
                // Active regular passes take priority over the benefit, and the one ending soonest
                // wins; for example, passes ending in 2 hours and 5 hours pick the 2-hour one.
                currentPantryPass = activePantryPasses.MinBy(x => x.EndTime);
            }
            else if (model.PantryPassBenefit?.IsActive ?? false)
            {
                // Used only when no regular pass is active; if the benefit is also inactive or
                // missing, currentPantryPass stays null.
                currentPantryPass = model.PantryPassBenefit;
            }

            // Stored on the shared provider before navigating, and set to null when nothing is
            // active.
            _chefGoldenPantryDataProvider.CurrentPantryPass = currentPantryPass;

            _navigationService.NavigateToPage(ChefPage.GoldenPantry);
        }

        private void SetupTradeOfferButton()
        {
            // Reads the session on every call, so the button follows the trade offer's current
            // state.
            if (_chefSession.TradeOffer.IsActive)
            {
                _component.ShowTradeOfferButton();
            }
            else
            {
                _component.HideTradeOfferButton();
            }
        }

        /// <summary>
        /// The event payload is ignored; every update rebuilds both buttons through Setup.
        /// </summary>
        private void OnChefDataUpdated(ChefDataUpdatedEventMode _)
        {
            Setup();
        }
    }
}
