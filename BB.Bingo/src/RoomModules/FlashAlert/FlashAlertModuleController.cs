/*
 * Drives flash alerts in a bingo room. It works out whether daub and bingo alerts are enabled and
 * publishes that, with the configured delays, on the shared IFlashAlertInfoProvider. It also
 * creates one FlashAlertDaubController and one FlashAlertBingoController per card. The flags are
 * computed at initialization and again when cards load or a daub alert boost activates. Child
 * controllers are created on BingoCardsLoaded and removed on RewardReceived, and these
 * subscriptions exist only between OnStart and OnStop.
 */
using System.Collections.Generic;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.FlashAlert.Bingo;
using BB.Bingo.RoomModules.FlashAlert.Common;
using BB.Bingo.RoomModules.FlashAlert.Daub;
using BB.Commands;
using BB.Controllers;
using BB.Features.Boosts;
using BB.Features.Boosts.Models;
using BB.Features.City.Models;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Models;
using BB.Utils;
using System;

namespace BB.Bingo.RoomModules.FlashAlert
{
    internal class FlashAlertModuleController : ModuleControllerBase
    {
        /// <summary>
        /// Fallback flash ball delay, used when the city config gives zero or a negative value.
        /// </summary>
        private const int FlashDelayDefaultMs = 4000;
        private readonly IBoostsManager _boostsManager;
        private readonly IFlashAlertInfoProvider _flashAlertInfoProvider;
        private readonly ICityEventsProvider _cityEventsProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly CityModel _city;
        private readonly CityConfigModel _cityConfig;
        /// <summary>
        /// Child controllers for the current cards; these lists are emptied only when a reward is
        /// received, so two card loads in a row append to them.
        /// </summary>
        private readonly List<ControllerBase> _alertDaubControllers = new List<ControllerBase>();
        private readonly List<ControllerBase> _alertBingoControllers = new List<ControllerBase>();
        private readonly BingoEventAggregator _bingoEventAggregator;

        public FlashAlertModuleController(IBingoSession bingoSession, 
            IBoostsManager boostsManager, 
            IFlashAlertInfoProvider flashAlertInfoProvider, 
            IBffModuleInfoProvider bffModuleInfoProvider,
            Func<int, ICityEventsProvider> cityEventsProviderFactory, 
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator bingoEventAggregator)
        {
            _city = bingoSession.City;
            _cityConfig = _city.Config;
            _boostsManager = boostsManager;
            _flashAlertInfoProvider = flashAlertInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            // The events provider is bound to this city's id once, at construction.
            _cityEventsProvider = cityEventsProviderFactory.Invoke(_city.Id);
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Example: FlashBallDelay 0 gives 4000 ms and 2500 gives 2500 ms; FlashBingoDelay has
            // no fallback and is copied as is.
            _flashAlertInfoProvider.FlashBallDelayMs = _cityConfig.FlashBallDelay > 0 ? _cityConfig.FlashBallDelay : FlashDelayDefaultMs;
            _flashAlertInfoProvider.FlashBingoDelayMs = _cityConfig.FlashBingoDelay;
            UpdateAlertInfo();
        }

        protected override void OnStart()
        {
            // Each subscription made here is undone in OnStop.
            _boostsManager.BoostActivated += OnBoostActivated;
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RewardReceived.Subscribe(OnRewardReceived);
        }

        protected override void OnStop()
        {
            _boostsManager.BoostActivated -= OnBoostActivated;
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RewardReceived.Unsubscribe(OnRewardReceived);
        }

        protected override void OnDispose()
        {
        }

        private void OnBoostActivated(BoostModel model)
        {
            // Only DaubAlert boosts change the flags; other boost types are ignored.
            if (model.Type == BoostType.DaubAlert)
            {
                UpdateAlertInfo();
            }
        }

        private bool HasDaubAlertBoost()
        {
            return _boostsManager.IsCityBoostActive(_city.Id, BoostType.DaubAlert);
        }

        private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            // The flags are refreshed before the per-card controllers are created, so the provider
            // already holds current values by the time those controllers exist.
            UpdateAlertInfo();

            ActivateAlertDaubControllers(cards);
            ActivateAlertBingoControllers(cards);
        }

        private void OnRewardReceived(BBRewardSummaryDataModel model)
        {
            // Removes every per-card controller when a reward arrives; the next card load creates
            // new ones.
            DeactivateAlertDaubControllers();
            DeactivateAlertBingoControllers();
        }

        private bool HasDaubAlertEvent()
        {
            // With the bff module inactive, any DaubAlert city event counts; otherwise the event
            // must exist for the current mode's ModeId.
            if (!_bffModuleInfoProvider.IsActive)
            {
                return _cityEventsProvider.CheckEventExist(RoomEventTypes.DaubAlert);
            }
            return _cityEventsProvider.CheckEventExistForMode(RoomEventTypes.DaubAlert, _bffModuleInfoProvider.CurrentMode.ModeId);
        }

        private void UpdateAlertInfo()
        {
            // An event or an active city boost turns on both alerts, on top of the config
            // switches. Example: ShowFlashBall false, ShowFlashBingo true and no event or boost
            // give HasDaubAlert false and HasBingoAlert true; with a DaubAlert boost both become
            // true.
            var bff = HasDaubAlertEvent() || HasDaubAlertBoost();
            _flashAlertInfoProvider.HasDaubAlert = _cityConfig.ShowFlashBall | bff;
            _flashAlertInfoProvider.HasBingoAlert = _cityConfig.ShowFlashBingo | bff;
        }

        private void ActivateAlertDaubControllers(IReadOnlyList<IBingoCard> cards)
        {
            foreach (var card in cards)
            {
                // Each card gets its own daub alert controller, added under this controller with
                // the current ViewContext and Canvas and kept in the list for later removal.
                var parameters = new FlashAlertDaubController.Parameters(card);
                var controller = _createControllerCommand
                    .CreateAndAddController<FlashAlertDaubController, FlashAlertDaubController.Parameters>(this, parameters, null, 
                        ViewContext, Canvas);
                
                _alertDaubControllers.Add(controller);
            }
        }

        private void ActivateAlertBingoControllers(IReadOnlyList<IBingoCard> cards)
        {
            foreach (var card in cards)
            {
                // Same per-card pattern as the daub controllers, tracked in a separate list.
                var parameters = new FlashAlertBingoController.Parameters(card);
                var controller = _createControllerCommand
                    .CreateAndAddController<FlashAlertBingoController, FlashAlertBingoController.Parameters>(this, parameters, null, 
                        ViewContext, Canvas);
                
                _alertBingoControllers.Add(controller);
            }
        }

        private void DeactivateAlertDaubControllers()
        {
            // Clearing after removal leaves the list empty for the next set of cards.
            _alertDaubControllers.ForEach(c=>RemoveController(c, true));
            _alertDaubControllers.Clear();
        }

        private void DeactivateAlertBingoControllers()
        {
            _alertBingoControllers.ForEach(c=>RemoveController(c, true));
            _alertBingoControllers.Clear();
        }
    }
}
