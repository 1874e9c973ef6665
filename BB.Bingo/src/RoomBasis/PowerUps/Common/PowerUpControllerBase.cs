/*
 * Shared lifecycle for power-up controllers. Starting subscribes to round updates and user state
 * changes, and stopping unsubscribes from both, so overrides must call the base methods. The
 * controller completes with Success on the next round update, or with Canceled when the user state
 * becomes PowerUp. Cards, type and charger are read through the parameters object, and RoundId
 * reads the session's current round on each access.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Controllers;
using BB.Features.BingoGame;
using BB.Features.PowerUps.Models;

namespace BB.Bingo.RoomBasis.PowerUps.Common
{
    internal abstract class PowerUpControllerBase : ControllerWithResultBase<PowerUpControllerResult>
    {
        private readonly IBingoSession _bingoSession;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoCardsCommunicationService _bingoCardsCommunicationService;
        private readonly PowerUpControllerParameters _parameters;

        protected PowerUpControllerBase(
            IBingoSession bingoSession, 
            BingoEventAggregator eventAggregator,
            IBingoCardsCommunicationService bingoCardsCommunicationService,
            PowerUpControllerParameters parameters)
        {
            _bingoSession = bingoSession;
            _eventAggregator = eventAggregator;
            _bingoCardsCommunicationService = bingoCardsCommunicationService;
            _parameters = parameters;
        }

        protected IReadOnlyCollection<IBingoCard> Cards => _parameters.Cards;
        protected string RoundId => _bingoSession.Round.Id;
        protected PowerUpType Type => _parameters.Type;
        protected RoundBadge.IPowerUpCharger Charger => _parameters.Charger;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _eventAggregator.Service.UserRoundUpdated.Subscribe(OnRoundUpdated);
            _eventAggregator.Room.UserStateChanged.Subscribe(OnUserStateChanged);
        }

        protected override void OnStop()
        {
            _eventAggregator.Service.UserRoundUpdated.Unsubscribe(OnRoundUpdated);
            _eventAggregator.Room.UserStateChanged.Unsubscribe(OnUserStateChanged);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Overrides that do work first should call this afterwards, since it completes the
        /// controller.
        /// </summary>
        protected virtual void OnRoundUpdated(BingoRoundDataModel roundData)
        {
            Complete(new PowerUpControllerResult(Type, PowerUpResulType.Success));
        }

        /// <summary>
        /// Overwrites any auto-release value the caller set on the model with the one from the
        /// controller parameters.
        /// </summary>
        protected void SendCardsUpdateRequest(PowerUpDataModel powerUpModel)
        {
            powerUpModel.IsPowerUpAutoReleased = _parameters.IsPowerUpAutoReleased;
            _bingoCardsCommunicationService.SendUpdateRequest(powerUpModel, Cards);
        }

        private void OnUserStateChanged(BingoUserState state)
        {
            // Only the PowerUp state cancels; every other state change is ignored.
            if (state == BingoUserState.PowerUp)
                Complete(new PowerUpControllerResult(Type, PowerUpResulType.Canceled));
        }
    }
}
