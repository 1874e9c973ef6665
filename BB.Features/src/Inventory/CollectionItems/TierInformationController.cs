/*
 * Builds a city tier's information panel out of two child controllers, both created during
 * initialization. InitializeRewards puts a rewards table controller on Canvas, passing it the
 * tier, reward size and a fixed text-mode map. It asks for a turn-in bonus only in user inventory
 * mode. InitializeRewardsCompletion then chooses a tournament or regular completion controller
 * from the city's tournament flag and places it in the supplied placeholder node. Apart from the
 * constructor's fields the controller keeps no state, and its start, stop and dispose hooks are
 * empty.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Inventory.CollectionItems.Tournament;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Views.RewardsTable;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using Ioc;

namespace BB.Features.Inventory.CollectionItems
{
    /// <summary>
    /// Hosts a tier's rewards table on Canvas. It also places either a tournament or a regular
    /// completion view in CompletionViewPlaceholder.
    /// </summary>
    public class TierInformationController : ControllerBase
    {
        /// <summary>
        /// Apart from building the city facade, these values are only passed on to the child
        /// controllers.
        /// </summary>
        public class Parameters
        {
            public int CityId;
            public GameSession GameSession;
            public CityTier CurrentCollectionTier;
            public Size RewardSize;
            /// <summary>
            /// This node receives the completion controller, while the rewards table goes on this
            /// controller's own Canvas.
            /// </summary>
            public ContainerNode CompletionViewPlaceholder;
            public ITier Tier;
        }
        
        /// <summary>
        /// Coin rewards are shown shortened, while credit rewards are shown precisely. Any other
        /// reward type has no entry here.
        /// </summary>
        private static readonly Dictionary<RewardType, TextModes> RewardsTextModesSettings = new Dictionary<RewardType, TextModes>
        {
            [RewardType.Coins] = TextModes.Shortened,
            [RewardType.DailyCoins] = TextModes.Shortened,
            [RewardType.Credits] = TextModes.Precise,
            [RewardType.DailyCredits] = TextModes.Precise
        };
        
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly InventoryInfo _inventoryInfo;
        private readonly Parameters _parameters;
        private readonly ICityFacade _cityFacade;
        
        public TierInformationController(Func<int, GameSession, ICityFacade> cityFacadeFactory, ICreateControllerCommand createControllerCommand, InventoryInfo inventoryInfo, Parameters parameters)
        {
            _createControllerCommand = createControllerCommand;
            _inventoryInfo = inventoryInfo;
            _parameters = parameters;
            // The facade is built once, and it is read only for the tournament flag that chooses
            // the completion controller.
            _cityFacade = cityFacadeFactory(_parameters.CityId, _parameters.GameSession);
        }

        protected override void OnInitialize()
        {
            // The rewards table is created before the completion view, so it is the first child
            // added to this controller.
            InitializeRewards();
            InitializeRewardsCompletion();
        }

        private void InitializeRewards()
        {
            var parameters = new TierRewardsController.Parameters
            {
                CityId = _parameters.CityId,
                RewardSize = _parameters.RewardSize,
                TextModesSettings = RewardsTextModesSettings,
                CurrentCollectionTier = _parameters.CurrentCollectionTier,
                Tier = _parameters.Tier,
                WithTurnInBonus = _inventoryInfo.Mode == InventoryMode.User,
            };
            // Turn-in bonus eligibility comes from the inventory mode here. The tier and city
            // checks are left to TierRewardsController.
            _createControllerCommand.CreateAndAddController<TierRewardsController, TierRewardsController.Parameters>(this, parameters, null, null, Canvas);
        }
        
        private void InitializeRewardsCompletion()
        {
            // A tournament city's completion view is built from the city and session only, with no
            // Tier.
            if (_cityFacade.City.Tournament)
            {
                var parameters = new TournamentTierRewardsCompletionController.Parameters
                {
                    CityId = _parameters.CityId,
                    GameSession = _parameters.GameSession
                };
                _createControllerCommand.CreateAndAddController<TournamentTierRewardsCompletionController, TournamentTierRewardsCompletionController.Parameters>(this, parameters, null, null, _parameters.CompletionViewPlaceholder);
            }
            else
            {
                // The regular completion controller reads Tier for its last earned date and its
                // repeat-completion badge, so Tier must be set for non-tournament cities.
                var parameters = new TierRewardsCompletionController.Parameters
                {
                    CityId = _parameters.CityId,
                    GameSession = _parameters.GameSession,
                    Tier = _parameters.Tier
                };
                _createControllerCommand.CreateAndAddController<TierRewardsCompletionController, TierRewardsCompletionController.Parameters>(this, parameters, null, null, _parameters.CompletionViewPlaceholder);
            }
        }

        /// <summary>
        /// The children are added during initialization through CreateAndAddController, so these
        /// hooks have nothing to start, stop or dispose.
        /// </summary>
        protected override void OnStart()
        {
            
        }
        
        protected override void OnStop()
        {

        }

        protected override void OnDispose()
        {

        }
    }
}
