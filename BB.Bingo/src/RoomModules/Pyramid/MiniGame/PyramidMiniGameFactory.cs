/*
 * Builds the pyramid game in one pass: it checks the info provider, loads the animations config
 * and then the view resource from resolved paths, creates the game through the injected delegate,
 * and then fills the view's tiles and jackpot increment panel from the same model. If a load is
 * cancelled, the pass stops with an empty result and the later steps do not run. The model is read
 * from the provider each time it is needed, not stored, so the game and the view setup both take
 * whatever the provider returns at that moment.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.Pyramid.Common;
using BB.Bingo.RoomModules.Pyramid.Common.Models;
using BB.Bingo.RoomModules.Pyramid.MiniGame.SelectorAnimations.Models;
using BB.Bingo.RoomModules.Pyramid.MiniGame.Views;
using BB.Features.ResourceConfig;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame
{
    /// <summary>
    /// Builds the pyramid game only when the feature is active and has a model; an inactive feature
    /// or a cancelled load yields an empty result with no game.
    /// </summary>
    internal class PyramidMiniGameFactory : IRoundMiniGameFactory
    {
        private readonly IPyramidInfoProvider _infoProvider;
        private readonly IPyramidPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        
        /// <summary>
        /// The delegate is given only the config, model, view and controller, so whatever builds it
        /// must supply the game's other constructor arguments.
        /// </summary>
        private readonly Func<PyramidAnimationsConfigModel, PyramidMinigameModel, IPyramidMiniGameView, ControllerBase, PyramidMiniGame> _createMiniGameFunc;

        public PyramidMiniGameFactory(
            IPyramidInfoProvider infoProvider,
            IPyramidPathResolver pathResolver, 
            ICreateResourceCommand createResourceCommand,
            IRewardViewFactory rewardViewFactory,
            IResourceConfigLoader resourceConfigLoader,
            Func<PyramidAnimationsConfigModel, PyramidMinigameModel, IPyramidMiniGameView, ControllerBase, PyramidMiniGame> createMiniGameFunc)
        {
            _infoProvider = infoProvider; 
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _rewardViewFactory = rewardViewFactory;
            _resourceConfigLoader = resourceConfigLoader;
            _createMiniGameFunc = createMiniGameFunc;
        }

        public async Task<OperationResult<IBingoMiniGame>> CreateAsync(ControllerBase controller, CancellationToken token)
        {
            // Both checks matter, because the game and InitializePyramid both read Steps and
            // Floors from this model.
            if (!_infoProvider.IsActive || _infoProvider.MiniGameModel == null)
            {
                return new OperationResult<IBingoMiniGame>();
            }

            var configPath = _pathResolver.ResolveConfigPath();
            var configOperation = await _resourceConfigLoader.GetConfigAsync<PyramidAnimationsConfigModel>(configPath, token);

            // Only cancellation is checked here; after this, the loaded config result is used as
            // it is.
            if (configOperation.IsCancelled)
            {
                return new OperationResult<IBingoMiniGame>();
            }
            
            var viewPath = _pathResolver.ResolveMiniGameViewPath();
            var viewOperation = await _createResourceCommand.ExecuteAsync<IPyramidMiniGameView>(viewPath, DownloadSettings.Default, token);
            // As with the config, a cancelled view load is the only case that leads to an empty
            // result here.
            if (viewOperation.IsCancelled)
            {
                return new OperationResult<IBingoMiniGame>();
            }
            
            // Result is used as it is, so an uncancelled load is taken to have produced a view.
            var view = viewOperation.Result;
            // The game is built before the tiles are set up, but nothing is shown yet, so the
            // order here does not affect what the player sees.
            var miniGame = _createMiniGameFunc(configOperation.Result, _infoProvider.MiniGameModel, view, controller);
            InitializePyramid(_infoProvider.MiniGameModel, view);
            InitializeJackpotIncrement(_infoProvider.MiniGameModel, view);

            // This is the only path that returns a result holding a game.
            return new OperationResult<IBingoMiniGame>(miniGame);
        }

        private void InitializePyramid(PyramidMinigameModel model, IPyramidMiniGameView view)
        {
            // Floors below the first step's floor are already passed and start disabled; Steps
            // must not be empty.
            var currentFloorIndex = model.GetFloorIndexByNumber(model.Steps[0].Floor);
            for (var i = 0; i < model.Floors.Count; i++)
            {
                // For example, if the first step is on the floor at index 2, floors 0 and 1 get
                // disabled backs while floor 2 and the floors above stay enabled.
                var isFloorDisabled = i < currentFloorIndex;
                
                var floor = model.Floors[i];
                for (var j = 0; j < floor.Tiles.Count; j++)
                {
                    var tileModel = floor.Tiles[j];
                    // The view must have a tile for every floor and tile index that the model
                    // lists.
                    var tileView = view.GetTile(i, j);
                    
                    // These are the same four types the game handles when it shows a step result;
                    // any other type throws here, while the game is being created, before any
                    // result is returned.
                    switch (tileModel.Type)
                    {
                        case PyramidTileTypes.Arrow:
                            tileView.SetStateArrow();
                            break;
                        case PyramidTileTypes.Reward:
                            SetTileReward(tileModel, tileView);
                            break;
                        case PyramidTileTypes.Jackpot:
                            SetJackpotTileReward(model, tileView);
                            break;
                        case PyramidTileTypes.Golden:
                            // A golden tile gets the highlight and also a normal reward; the game
                            // clears the highlight once that reward has flown.
                            tileView.HighlightGoldenTile();
                            SetTileReward(tileModel, tileView);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(tileModel.Type), tileModel.Type, null);
                    }
                    
                    // The disabled back is set after the type state, so it is the last thing
                    // applied to each tile.
                    if (isFloorDisabled)
                    {
                        tileView.SetDisabledBack();
                    }
                }
            }
        }

        private void SetJackpotTileReward(PyramidMinigameModel model, IPyramidTileComponent tile)
        {
            var creditsReward = model.JackpotCreditsReward;
            var promoReward = model.JackpotPromoReward;
            // The credits view is always set; when a promo reward exists, it is passed as an extra
            // view in the promo form of the tile setup.
            var creditsRewardView = _rewardViewFactory.Create(creditsReward, RewardDestination.TopPanel);
            // The jackpot count shown here is taken before OnShowedAsync adds the increment to the
            // amount.
            var countText = creditsReward.Amount.ToCommaSeparatedString();
            
            if (promoReward != null)
            {
                tile.SetPromoReward(creditsRewardView, countText, _rewardViewFactory.Create(promoReward, RewardDestination.TopPanel));
            }
            else
            {
                tile.SetReward(creditsRewardView, countText);
            }
        }

        private void SetTileReward(PyramidTileModel tileModel, IPyramidTileComponent tile)
        {
            // Only the first reward is shown, and First throws if CurrentRewards is empty, so
            // every reward or golden tile needs at least one reward.
            var reward = tileModel.CurrentRewards.First();
            var rewardView = _rewardViewFactory.Create(reward, RewardDestination.TopPanel);
            // Promo rewards are shown without count text; all other rewards show their amount.
            if (!IsPromoTile(reward))
            {
                tile.SetReward(rewardView, reward.Amount.ToCommaSeparatedString());
            }
            else
            {
                tile.SetPromoReward(rewardView);
            }
        }

        private static void InitializeJackpotIncrement(PyramidMinigameModel model, IPyramidMiniGameView view)
        {
            // Increment items are sorted by Mode so the view gets them in a fixed order no matter
            // how the model lists them.
            var increments = model.Jackpot.Increments
                .OrderBy(i => i.Mode)
                .Select(i => i.Items)
                .ToArray(model.Jackpot.Increments.Count);
            
            // Each entry is the Items of one increment, in ascending Mode order.
            view.JackpotIncrementComponent.SetItemsAmount(increments);
            // This total is the same value that OnShowedAsync later adds to the jackpot credits
            // amount before the increment animation runs.
            view.JackpotIncrementComponent.SetJackpotIncrementValue(model.Jackpot.TotalIncrementValue.ToCommaSeparatedString());
        }

        private static bool IsPromoTile(RewardModel reward)
        {
            return reward.Type == RewardType.Promo;
        }
    }
}
