/*
 * Shows a city's collection tiers as tabs, one TierInformationController per CityTier, and
 * switches tabs when the city's level changes. The constructor builds one ICityFacade for the city
 * and session, and every tab reads its tier data from it. OnInitialize opens the initial tab, and
 * OnStart and OnStop attach and detach the level-change handler.
 */
using System;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Inventory.CollectionItems
{
    public class CityTiersInformationController : MultiTabControllerWithResultBase<CityTier>
    {
        private readonly IControllerFactory _controllerFactory;
        private readonly GameSession _gameSession;
        private readonly Parameters _parameters;
        private readonly ICityFacade _cityFacade;

        public CityTiersInformationController(IControllerFactory controllerFactory, IGameSessionProvider gameSessionProvider, Func<int, GameSession, ICityFacade> cityFacadeFactory, Parameters parameters)
            : base(new CityTiersInformationTabConfigurationsProvider())
        {
            _controllerFactory = controllerFactory;
            _gameSession = gameSessionProvider.GameSession;
            _parameters = parameters;
            // The facade is made once here from the city id and session, so every tab builder
            // queries the same object.
            _cityFacade = cityFacadeFactory((int)_parameters.CityId, _gameSession);
        }

        protected override void OnInitialize()
        {
            ActivateInitialTab(_parameters.InitialTab);
        }

        protected override void OnStart()
        {
            // Paired with the removal in OnStop, so the notifier holds no handler while this
            // controller is stopped; NotifyLevelChanged must be set before start.
            _parameters.NotifyLevelChanged.LevelChanged += OnLevelChanged;
        }

        protected override void OnStop()
        {
            _parameters.NotifyLevelChanged.LevelChanged -= OnLevelChanged;
        }

        protected override void OnDisposeInternal()
        {
        }

        protected override IControllerBuilder GetControllerBuilder(CityTier tabKey, bool isInitial)
        {
            var tierParameters = new TierInformationController.Parameters
            {
                CityId = _parameters.CityId,
                CurrentCollectionTier = tabKey,
                GameSession = _gameSession,
                RewardSize = _parameters.RewardSize,
                CompletionViewPlaceholder = _parameters.CompletionViewPlaceholder,
                Tier = _cityFacade.TiersInfo.GetTier((int)tabKey),
            };

            // Each call makes a new tier controller drawn on this controller's Canvas, with
            // RewardSize and CompletionViewPlaceholder passed through unchanged.
            return _controllerFactory
                .CreateEx<TierInformationController, TierInformationController.Parameters>(tierParameters)
                .WithCanvas(Canvas);
        }

        /// <summary>
        /// Activates the tab for the tier reported by the level-change event.
        /// </summary>
        private async void OnLevelChanged(CityTier cityTier)
        {
            await ActivateTabAsync(cityTier);
        }

        public class Parameters
        {
            public int CityId;
            public CityTier InitialTab;
            public INotifyCityLevelChanged NotifyLevelChanged;
            public Size RewardSize;
            public ContainerNode CompletionViewPlaceholder;
        }
    }
}
