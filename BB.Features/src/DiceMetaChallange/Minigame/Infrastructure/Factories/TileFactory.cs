/*
 * Maps a board tile model to the tile object that carries out its behaviour. A model whose reward
 * is dice challenge progress points always becomes a points tile, whatever its action type.
 * Otherwise the action type picks the tile class. The factory keeps no state of its own: it
 * forwards the services it received to each new tile, and each call builds fresh tiles. NoAction
 * and any action type without a case yield an OperationResult made without a tile, which callers
 * must handle.
 */
using System;
using BB.Features.DiceMetaChallange.Infrastructure;
using BB.Features.DiceMetaChallange.Minigame.Animations;
using BB.Features.DiceMetaChallange.Minigame.Common;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Tiles;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using Core;

namespace BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories
{
    /// <inheritdoc />
    internal class TileFactory : ITileFactory
    {
        /// <summary>
        /// These fields are only passed on to tile constructors. Being readonly, they are set once
        /// here and shared by every tile the factory creates.
        /// </summary>
        private readonly IPinMovingStrategyFactory _pinMovingStrategyFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IDiceMetaViewsFactory _diceMetaViewsFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly ITilesContext _tilesContext;
        private readonly IDiceMetaSoundPlayer _diceMetaSoundPlayer;
        private readonly IDiceMetaGameSpeedService _gameSpeedService;
        private readonly IRewardsDispatcher _rewardsDispatcher;
        private readonly IDiceMetaInfoProvider _diceMetaInfoProvider;
        private readonly IRewardsAnimator _rewardsAnimator;

        /// <summary>
        /// Фабрика игровых клеток миниигры Dice meta
        /// </summary>
        public TileFactory(IPinMovingStrategyFactory pinMovingStrategyFactory,
                           IRewardViewFactory rewardViewFactory,
                           IDiceMetaViewsFactory diceMetaViewsFactory,
                           IRewardDescriptionTextCreator rewardDescriptionTextCreator,
                           ITilesContext tilesContext,
                           IDiceMetaSoundPlayer diceMetaSoundPlayer,
                           IDiceMetaGameSpeedService gameSpeedService,
                           IRewardsDispatcher rewardsDispatcher,
                           IDiceMetaInfoProvider diceMetaInfoProvider,
                           IRewardsAnimator rewardsAnimator)
        {
            _pinMovingStrategyFactory = pinMovingStrategyFactory;
            _rewardViewFactory = rewardViewFactory;
            _diceMetaViewsFactory = diceMetaViewsFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _tilesContext = tilesContext;
            _diceMetaSoundPlayer = diceMetaSoundPlayer;
            _gameSpeedService = gameSpeedService;
            _rewardsDispatcher = rewardsDispatcher;
            _diceMetaInfoProvider = diceMetaInfoProvider;
            _rewardsAnimator = rewardsAnimator;
        }

        /// <inheritdoc />
        public OperationResult<ITile> Create(IDiceMetaMiniGameView view, DiceTileModel model)
        {
            // With the null-conditional, a model with no reward skips this branch, because a null
            // type never equals the enum value, and falls through to the switch. This check comes
            // first, so a progress-points reward overrides any action type, including NoAction and
            // Jackpot.
            if (model.Reward?.Type == RewardType.DiceMetaChallengeProgressPoints)
            {
                // The points tile is the only one given the rewards dispatcher and the info
                // provider.
                return new OperationResult<ITile>(new DicePointsTile(_rewardsAnimator,
                                                                     view,
                                                                     model,
                                                                     _diceMetaViewsFactory,
                                                                     _pinMovingStrategyFactory,
                                                                     _diceMetaSoundPlayer,
                                                                     _diceMetaViewsFactory,
                                                                     _rewardsDispatcher,
                                                                     _diceMetaInfoProvider));
            }

            // Each case passes a tile only the services it takes. Tiles differ in which of the
            // sound player, rewards animator, tiles context, pin moving strategy factory and speed
            // service they receive.
            switch (model.ActionType)
            {
                case DiceActionType.RewardSmall:
                    // Small reward tiles are built in two layers. A tile without an icon is
                    // created first and handed to the with-icon tile, which is the one returned.
                    // Only the inner tile gets the tiles context, rewards animator and sound
                    // player.
                    var smallDiceTileWithoutIconTile = new SmallRewardWithoutIconTile(view,
                                                                                      model,
                                                                                      _rewardViewFactory,
                                                                                      _diceMetaViewsFactory,
                                                                                      _rewardsAnimator,
                                                                                      _tilesContext,
                                                                                      _diceMetaSoundPlayer);
                    return new OperationResult<ITile>(new SmallRewardWithIconTile(view,
                                                                                  model,
                                                                                  _rewardViewFactory,
                                                                                  _diceMetaViewsFactory,
                                                                                  smallDiceTileWithoutIconTile));
                // Medium and big reward tiles take the same arguments in the same order, so only
                // the class differs between these two cases.
                case DiceActionType.RewardMedium:
                    return new OperationResult<ITile>(new MediumRewardTile(view,
                                                                           model,
                                                                           _rewardViewFactory,
                                                                           _diceMetaViewsFactory,
                                                                           _rewardsAnimator,
                                                                           _diceMetaSoundPlayer));
                case DiceActionType.RewardBigWin:
                    return new OperationResult<ITile>(new BigRewardTile(view,
                                                                        model,
                                                                        _rewardViewFactory,
                                                                        _diceMetaViewsFactory,
                                                                        _rewardsAnimator,
                                                                        _diceMetaSoundPlayer));
                // The special box tile gets no reward view factory. Its sound player and rewards
                // animator come in the reverse order from the medium and big tiles.
                case DiceActionType.RewardSpecialBox:
                    return new OperationResult<ITile>(new SpecialRewardTile(view,
                                                                            model,
                                                                            _diceMetaViewsFactory,
                                                                            _diceMetaSoundPlayer,
                                                                            _rewardsAnimator));
                // Each move tile receives a MoveTileBase created just for it, not a shared
                // instance. Forward and backward tiles otherwise take identical arguments.
                case DiceActionType.MoveForward:
                    return new OperationResult<ITile>(new MoveForwardTile(view,
                                                                          model,
                                                                          _pinMovingStrategyFactory,
                                                                          _diceMetaViewsFactory,
                                                                          new MoveTileBase(),
                                                                          _diceMetaSoundPlayer));
                case DiceActionType.MoveBackward:
                    return new OperationResult<ITile>(new MoveBackwardTile(view,
                                                                           model,
                                                                           _pinMovingStrategyFactory,
                                                                           _diceMetaViewsFactory,
                                                                           new MoveTileBase(),
                                                                           _diceMetaSoundPlayer));
                // Only the extra dice tile receives the game speed service, alongside the tiles
                // context and pin moving strategy factory.
                case DiceActionType.ExtraDice:
                    return new OperationResult<ITile>(new ExtraDiceTile(view,
                                                                        model,
                                                                        _diceMetaViewsFactory,
                                                                        _pinMovingStrategyFactory,
                                                                        _tilesContext,
                                                                        _diceMetaSoundPlayer,
                                                                        _gameSpeedService));

                // Home reuses the small reward tile without an icon directly, without the icon
                // wrapper that RewardSmall gets.
                case DiceActionType.Home:
                    return new OperationResult<ITile>(new SmallRewardWithoutIconTile(view,
                                                                                     model,
                                                                                     _rewardViewFactory,
                                                                                     _diceMetaViewsFactory,
                                                                                     _rewardsAnimator,
                                                                                     _tilesContext,
                                                                                     _diceMetaSoundPlayer));

                // The jackpot tile takes the model first and the view third, unlike the other
                // tiles. It is the only one given the reward description text creator.
                case DiceActionType.Jackpot:
                    return new OperationResult<ITile>(new JackpotTile(model,
                                                                      _diceMetaViewsFactory,
                                                                      view,
                                                                      _tilesContext,
                                                                      _rewardDescriptionTextCreator,
                                                                      _diceMetaSoundPlayer,
                                                                      _rewardsAnimator));

                // NoAction shares this path with every unlisted action type, so adding a new enum
                // value without a case quietly produces no tile.
                case DiceActionType.NoAction:
                default:
                    return new OperationResult<ITile>();
            }
        }
    }
}
