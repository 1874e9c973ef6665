/*
 * Runs the dynamic pattern on one bingo card. OnInitialize builds the map model and dresses the
 * card view with walls, rewards and the current mode. OnStart subscribes to daubs and to
 * bingo-card messages, then loads the character view and either places the character on the first
 * start square or waits for a spawn. Each valid daub on this card collects a square and sends the
 * character toward a finish. A bingo message for this card makes it run every valid bingo route in
 * turn. The character and its view exist only after the asynchronous load, so both handlers
 * tolerate their absence.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomModules.DynamicPattern.Card.PathFinder;
using BB.Bingo.RoomModules.DynamicPattern.Card.Views;
using BB.Bingo.RoomModules.DynamicPattern.Common;
using BB.Bingo.RoomModules.DynamicPattern.Common.Communication;
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;
using BB.Controllers;

namespace BB.Bingo.RoomModules.DynamicPattern.Card
{
    /// <summary>
    /// Plays the dynamic pattern on one card: lays the server's squares (walls, rewards) onto the
    /// card view, puts the character on its start (or lets it wander the spawn row until a square
    /// is collected), collects the square of each valid daub and walks the character along the
    /// collected squares towards a finish; when the server names this card's bingo, the character
    /// runs the bingo routes over the collected squares through the required finish squares.
    /// </summary>
    internal class DynamicPatternCardController : ControllerBase
    {
        private readonly Parameters _parameters;
        private readonly IDynamicPatternMapModelFactory _mapModelFactory;
        private readonly IDynamicPatternPathFinder _pathFinder;
        private readonly IDynamicPatternViewsFactory _viewsFactory;
        private readonly IDynamicPatternCommunicationService _communicationService;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly Func<IDynamicPatternCardView, IDynamicPatternCharacterView, IDynamicPatternCharacter> _createCharacterFunc;

        /// <summary>
        /// The card's own view, cast once in OnInitialize; the character is added to it and removed
        /// from it.
        /// </summary>
        private IDynamicPatternCardView _cardView;
        /// <summary>
        /// Holds the collected squares that every path search reads; OnValidDaub updates it even
        /// while no character exists.
        /// </summary>
        private DynamicPatternMapModel _map;
        private IDynamicPatternCharacterView _characterView;
        /// <summary>
        /// Null until OnStart's load completes; the daub and bingo handlers return early or skip
        /// movement while it is null.
        /// </summary>
        private IDynamicPatternCharacter _character;

        public DynamicPatternCardController(Parameters parameters,
            IDynamicPatternMapModelFactory mapModelFactory,
            IDynamicPatternPathFinder pathFinder,
            IDynamicPatternViewsFactory viewsFactory,
            IDynamicPatternCommunicationService communicationService,
            BingoEventAggregator bingoEventAggregator,
            IBffModuleInfoProvider bffModuleInfoProvider,
            Func<IDynamicPatternCardView, IDynamicPatternCharacterView, IDynamicPatternCharacter> createCharacterFunc)
        {
            _parameters = parameters;
            _mapModelFactory = mapModelFactory;
            _pathFinder = pathFinder;
            _viewsFactory = viewsFactory;
            _communicationService = communicationService;
            _bingoEventAggregator = bingoEventAggregator;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _createCharacterFunc = createCharacterFunc;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // The card's view must implement IDynamicPatternCardView, or the cast throws.
            _cardView = (IDynamicPatternCardView)_parameters.Card.View;
            _map = _mapModelFactory.Create(_parameters.CardsConfiguration, _parameters.RoundAssetConfig);

            // One mode index drives the extra zone, the reward squares (as a string) and the
            // character's mode.
            var modeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
            _cardView.SetCardType(_parameters.CardsConfiguration.CardType);
            _cardView.SetExtraZoneMode(modeIndex);

            // Only blocker and reward squares change the view; blockers get their walls as a bit
            // value, and other square types are left as they are.
            foreach (var pathSquare in _map.AnimationMapArray)
            {
                foreach (var square in pathSquare.Squares)
                {
                    switch (square.Type)
                    {
                        case DynamicPatternSquareType.Blocker:
                            _cardView.SetBlockerType(pathSquare.AnimationMapIndex, square.WallsBinaryValue);
                            break;
                        case DynamicPatternSquareType.Reward:
                            _cardView.SetRewardMode(pathSquare.AnimationMapIndex, modeIndex.ToString(), _parameters.IsBoostActive);
                            break;
                    }
                }
            }
        }

        protected override async void OnStart()
        {
            // Subscribing before the await means daubs during the character load still collect
            // squares.
            _bingoEventAggregator.Room.ValidDaub.Subscribe(OnValidDaub);
            _communicationService.BingoCardReceived += OnBingoCardReceived;

            var characterViewResult = await _viewsFactory.CreateCharacterViewAsync(StopToken);
            // This handler is async void, so the controller may have stopped or died during the
            // load; returning then keeps a character off a dead card.
            if (characterViewResult.IsCancelled || IsControllerDead)
            {
                return;
            }

            _characterView = characterViewResult.Result;
            _characterView.SetMode(_bffModuleInfoProvider.GetCurrentModeIndex());
            _cardView.AddCharacter(_characterView);
            _character = _createCharacterFunc(_cardView, _characterView);

            // A map with start squares places the character on the first one at once; otherwise
            // the character waits among the spawn squares until StopToken ends the wait.
            if (_map.StartSquares.Count > 0)
            {
                _character.SpawnCharacter(_map.StartSquares[0]);
            }
            else
            {
                await _character.StartAwaitingForSpawnAsync(_map.GetSquaresByType(DynamicPatternSquareType.Spawn), StopToken);
            }
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.ValidDaub.Unsubscribe(OnValidDaub);
            _communicationService.BingoCardReceived -= OnBingoCardReceived;
            // Null-conditional, because OnStop can run before the character exists.
            _character?.StopCurrentAnimation();
        }

        protected override void OnDispose()
        {
            // The view is removed from the card and disposed only if the load completed; nulling
            // it makes a second dispose a no-op.
            if (_characterView != null)
            {
                _cardView.RemoveCharacter(_characterView.Content);
                _characterView.Dispose();
                _characterView = null;
            }
        }

        private async void OnValidDaub(ICardCell cell)
        {
            // ValidDaub fires for every card in the room, so daubs on other cards are ignored.
            if (cell.CardId != _parameters.Card.Id)
            {
                return;
            }

            // Collecting happens before the null check, so the map is complete by the time a late
            // character arrives.
            _map.CollectSquare(cell.Index);
            _cardView.SetTileItemState(cell.Index);
            if (_character == null)
            {
                return;
            }

            // The character stops where it is and takes the route to the nearest finish, walking it
            // as far as its squares are collected.
            _character.StopCurrentAnimation();
            var path = _pathFinder.FindPath(_map, _character.CurrentPosition);
            // An invalid path leaves the character stopped where it was.
            if (path.IsValid)
            {
                // False is passed here and true for bingo routes.
                await _character.StartMovementAsync(path, false, _map.IsMapExtended, StopToken);
            }
        }

        private async void OnBingoCardReceived(DynamicPatternBingoCardModel model)
        {
            if (model.CardId != _parameters.Card.Id || _character == null)
            {
                return;
            }

            // The route search must pass through the number of finish squares the card
            // configuration requires; if no routes are found, the character keeps its current
            // movement.
            if (!_pathFinder.TryFindBingoPaths(_map, _character.CurrentPosition, _parameters.CardsConfiguration.RequiredFinishSquaresCount,
                    out var paths))
            {
                return;
            }

            _character.StopCurrentAnimation();
            // Routes run one after another from wherever the previous one ended, and invalid ones
            // are skipped.
            foreach (var path in paths.Where(p => p.IsValid))
            {
                await _character.StartMovementAsync(path, true, _map.IsMapExtended, StopToken);
                // Stops the sequence once the controller is dead or a walk was cut short, so later
                // routes do not start.
                if (IsControllerDead || _character.IsMovementInterrupted)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// The inputs fixed when the controller is created: the card and its configuration, the
        /// round's asset configuration, and whether the boost is active for reward squares.
        /// </summary>
        internal class Parameters
        {
            public readonly DynamicPatternCardConfigurationModel CardsConfiguration;
            public readonly IBingoCard Card;
            public readonly DynamicPatternRoundAssetConfigModel RoundAssetConfig;
            public readonly bool IsBoostActive;

            public Parameters(DynamicPatternCardConfigurationModel cardsConfiguration, IBingoCard card,
                DynamicPatternRoundAssetConfigModel roundAssetConfig, bool isBoostActive)
            {
                CardsConfiguration = cardsConfiguration;
                Card = card;
                RoundAssetConfig = roundAssetConfig;
                IsBoostActive = isBoostActive;
            }
        }
    }
}
