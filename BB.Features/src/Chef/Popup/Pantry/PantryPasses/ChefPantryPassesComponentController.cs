/*
 * Connects the pantry-pass component to the golden pantry data and to navigation. OnInitialize
 * builds the component over the controller's Canvas, with tooltip paths resolved for the session
 * id. OnStart subscribes to data updates and to pass selection, then runs setup. OnStop undoes
 * both subscriptions, and OnDispose disposes the component. Setup runs again on every
 * ChefDataUpdated event. It shows the button, fills the tooltip and opens it when there is any
 * pass or a benefit; otherwise it hides the button. Choosing a pass stores it on the provider and
 * opens the GoldenPantry page.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Pantry.PantryPasses
{
    internal class ChefPantryPassesComponentController : ControllerBase
    {
        /// <summary>
        /// A factory that builds the component over the container node it is given; here that node
        /// is Canvas.
        /// </summary>
        private readonly Func<ContainerNode, IChefPantryPassesComponent> _chefPantryPassesComponentFunc;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;
        private readonly IChefGoldenPantryDataProvider _chefGoldenPantryDataProvider;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly IChefNavigationService _navigationService;

        private IChefPantryPassesComponent _chefPantryPassesComponent;
        
        public ChefPantryPassesComponentController(
            Func<ContainerNode, IChefPantryPassesComponent> chefPantryPassesComponentFunc,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            IChefGoldenPantryDataProvider chefGoldenPantryDataProvider,
            ChefEventAggregator chefEventAggregator, 
            IChefNavigationService navigationService)
        {
            _chefPantryPassesComponentFunc = chefPantryPassesComponentFunc;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
            _chefGoldenPantryDataProvider = chefGoldenPantryDataProvider;
            _chefEventAggregator = chefEventAggregator;
            _navigationService = navigationService;
        }

        protected override void OnInitialize()
        {
            // WithTooltip is chained at once, because every later call on the component relies on
            // the tooltip it creates.
            _chefPantryPassesComponent = _chefPantryPassesComponentFunc
                .Invoke(Canvas)
                .WithTooltip(
                    _chefResourcesPathResolver.GetPantryPassesTooltipPath(_chefSession.Id),
                    _chefResourcesPathResolver.GetPantryPassViewPath(_chefSession.Id),
                    _chefResourcesPathResolver.GetPantryPassBenefitViewPath(_chefSession.Id));
        }

        protected override async void OnStart()
        {
            // Both subscriptions are made before the first setup, so an update that arrives while
            // setup is running still triggers it again.
            _chefEventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);
            _chefPantryPassesComponent.PantryPassSelected += OnPantryPassSelected;

            // An async void override, so the start sequence does not wait for the tooltip to
            // finish showing.
            await SetupAsync();
        }

        protected override void OnStop()
        {
            _chefPantryPassesComponent.PantryPassSelected -= OnPantryPassSelected;
            
            _chefEventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
        }

        protected override void OnDispose()
        {
            _chefPantryPassesComponent.Dispose();
        }

        private Task SetupAsync()
        {
            var benefit = _chefGoldenPantryDataProvider.Model.PantryPassBenefit;
            var pantryPasses = _chefGoldenPantryDataProvider.Model.PantryPasses;

            // Example: zero passes and a null benefit hide the button; zero passes with a benefit
            // still show the button and open the tooltip with an empty list.
            if (pantryPasses.Count > 0 || benefit != null)
            {
                _chefPantryPassesComponent.ShowButton();
                _chefPantryPassesComponent.SetPantryPasses(
                    _chefGoldenPantryDataProvider.Model.PantryPasses,
                    _chefGoldenPantryDataProvider.Model.PantryPassBenefit);

                // The tooltip opens on every setup, including each one that follows a data update.
                return _chefPantryPassesComponent.ShowTooltipAsync();
            }
            
            _chefPantryPassesComponent.HideButton();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Each data update reruns the whole setup, so the tooltip opens again if it had been
        /// closed.
        /// </summary>
        private async void OnChefDataUpdated(ChefDataUpdatedEventMode obj)
        {
            await SetupAsync();
        }
        
        private void OnPantryPassSelected(ChefPantryPassModel model)
        {
            // The chosen pass is stored on the provider first; navigation to the GoldenPantry page
            // follows.
            _chefGoldenPantryDataProvider.CurrentPantryPass = model;
            _navigationService.NavigateToPage(ChefPage.GoldenPantry);
        }
    }
}
