/*
 * Creates the themed views of the dice minigame asynchronously. Nearly every method resolves a
 * resource path from the theme or board name with a path resolver, then loads it through the
 * create-resource command with default download settings and the caller's cancellation token.
 * Results come back as IOperationResult; interface-typed loads are converted with
 * AsInterfaceAsync, while loads of concrete view classes are awaited and returned as the interface
 * result. The UI config goes through a separate config loader with a fallback value, and the
 * reward-with-background view combines two loads into one.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Boosts.Models;
using BB.Features.Composition.Infra;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Rewards.Views;
using BB.Features.ResourceConfig;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Features.Dice.Common.Factories
{
    internal class DiceMinigameViewsFactory : IDiceMinigameViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IDicePathResolver _dicePathResolver;
        private readonly IDiceBoardRewardsPathResolver _diceBoardRewardsPathResolver;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IResourceConfigLoader _resourceConfigLoader;

        public DiceMinigameViewsFactory(
            IResourceConfigLoader resourceConfigLoader,
            ICreateResourceCommand createResourceCommand,
            IDicePathResolver dicePathResolver,
            IRewardViewFactory rewardViewFactory,
            IDiceBoardRewardsPathResolver diceBoardRewardsPathResolver)
        {
            _resourceConfigLoader = resourceConfigLoader;
            _createResourceCommand = createResourceCommand;
            _dicePathResolver = dicePathResolver;
            _rewardViewFactory = rewardViewFactory;
            _diceBoardRewardsPathResolver = diceBoardRewardsPathResolver;
        }

        #region Miscellaneous

        /// <summary>
        /// The tooltip's path depends only on the theme name.
        /// </summary>
        public Task<IOperationResult<IOutOfDiceTooltip>> CreateOutOfDiceTooltipAsync(string themeName, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IOutOfDiceTooltip>(_dicePathResolver.ResolveOutOfDiceTooltipPath(themeName), DownloadSettings.Default, token)
                .AsInterfaceAsync<IOutOfDiceTooltip>();
        }

        #endregion


        #region Dice minigame

        /// <summary>
        /// The path does not depend on TMinigameView, so every type argument loads from the same
        /// themed path; the caller picks the view interface to receive.
        /// </summary>
        public Task<IOperationResult<TMinigameView>> CreateMinigamePopupViewAsync<TMinigameView>(string themeName, CancellationToken token) where TMinigameView : IMinigameView
        {
            return _createResourceCommand.ExecuteAsync<TMinigameView>(
                    _dicePathResolver.ResolveMinigameViewPath(themeName), DownloadSettings.Default, token)
                .AsInterfaceAsync<TMinigameView>();
        }

        /// <summary>
        /// The caller's defaultConfig is passed to the loader as the fallback value, and the
        /// generic type lets themes use a subclass of MinigameUiConfig.
        /// </summary>
        public Task<TUiConfig> GetUiConfigAsync<TUiConfig>(string themeName, TUiConfig defaultConfig, CancellationToken token) where TUiConfig : MinigameUiConfig
        {
            var configPath = _dicePathResolver.ResolveMinigameConfigPath(themeName);
            return _resourceConfigLoader.GetConfigOrDefaultAsync(configPath, defaultConfig, token);
        }

        #endregion


        #region Throwing Dice

        public Task<IOperationResult<IThrowingExtraDiceView>> CreateThrowingExtraDiceViewAsync(string themeName, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IThrowingExtraDiceView>(_dicePathResolver.ResolveThrowingExtraDiceView(themeName),
                    DownloadSettings.Default, token)
                .AsInterfaceAsync<IThrowingExtraDiceView>();
        }

        public Task<IOperationResult<IThrowingDiceView>> CreateThrowingDiceViewAsync(string themeName, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IThrowingDiceView>(_dicePathResolver.ResolveThrowingDiceViewPath(themeName),
                    DownloadSettings.Default, token)
                .AsInterfaceAsync<IThrowingDiceView>();
        }

        #endregion


        #region Board

        /// <summary>
        /// Keyed by board name rather than theme name, so one theme can use several boards.
        /// </summary>
        public Task<IOperationResult<IBoardView>> CreateBoardViewAsync(string boardName, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IBoardView>(_dicePathResolver.ResolveBoardViewPath(boardName), DownloadSettings.Default, token)
                .AsInterfaceAsync<IBoardView>();
        }

        public Task<IOperationResult<IMeepleView>> CreateMeepleViewAsync(string themeName, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IMeepleView>(_dicePathResolver.ResolveMeepleViewPath(themeName), DownloadSettings.Default, token)
                .AsInterfaceAsync<IMeepleView>();
        }

        /// <summary>
        /// Loads the concrete RemoteResourceContentView class and returns the awaited result as an
        /// IContentView result, with no AsInterfaceAsync step.
        /// </summary>
        public async Task<IOperationResult<IContentView>> CreateDicePointsIconViewAsync(string themeName, CancellationToken token)
        {
            return await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(_dicePathResolver.ResolveDicePointsViewPath(themeName), DownloadSettings.Default, token);
        }

        /// <summary>
        /// Same pattern as the small icon, but from the separate big-icon path.
        /// </summary>
        public async Task<IOperationResult<IContentView>> CreateDicePointsBigIconViewAsync(string themeName, CancellationToken token)
        {
            return await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(_dicePathResolver.ResolveDicePointsBigViewPath(themeName), DownloadSettings.Default, token);
        }

        /// <summary>
        /// Loads the concrete DicePointsAnimRewardView and returns it typed as a fly-animation
        /// reward view.
        /// </summary>
        public async Task<IOperationResult<IFlyAnimRewardView>> CreateDicePointAnimationViewAsync(string themeName, CancellationToken token)
        {
            var op = await _createResourceCommand.ExecuteAsync<DicePointsAnimRewardView>(_dicePathResolver.ResolveDicePointsAnimationViewPath(themeName), DownloadSettings.Default, token);
            return op;
        }

        /// <summary>
        /// Unlike the dice points animation, this loads through the interface type and converts
        /// with AsInterfaceAsync.
        /// </summary>
        public Task<IOperationResult<IFlyAnimRewardView>> CreateDoubleDiceBoosterAnimationViewAsync(string themeName, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IFlyAnimRewardView>(_dicePathResolver.ResolveDoubleDiceBoosterAnimationViewPath(themeName),
                    DownloadSettings.Default, token)
                .AsInterfaceAsync<IFlyAnimRewardView>();
        }

        public Task<IOperationResult<IAnimRewardView>> CreateTileRewardAnimationViewAsync(string themeName, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IAnimRewardView>(_dicePathResolver.ResolveTileRewardAnimationViewPath(themeName),
                    DownloadSettings.Default, token)
                .AsInterfaceAsync<IAnimRewardView>();
        }

        /// <summary>
        /// Runs the background load and the reward view creation together through
        /// TransactionsFacade.CreateAllOrDisposeAsync, receiving both views as a pair in one
        /// result.
        /// </summary>
        public async Task<IOperationResult<IContentView>> CreateRewardWithBackgroundViewAsync(RewardModel reward, string themeName, CancellationToken token)
        {
            var backgroundView = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<IRewardBackgroundView>(_diceBoardRewardsPathResolver.ResolveRewardsBackgroundViewPath(themeName), DownloadSettings.Default, token),
                () => _rewardViewFactory.CreateAsync(reward, token),
                token);

            // A cancelled combined operation yields an OperationResult constructed with no view.
            if (backgroundView.IsCancelled)
                return new OperationResult<IContentView>();

            // The pair is deconstructed in the order the two factories were passed: background
            // first, reward content second.
            var (background, rewardContent) = backgroundView.Result;

            // The reward content is placed into the background, so the single returned view
            // carries both.
            background.SetReward(rewardContent);

            return new OperationResult<IContentView>(background);
        }

        /// <summary>
        /// The surprise box icon comes from the board-rewards path resolver, while its animation
        /// below comes from the dice path resolver.
        /// </summary>
        public async Task<IOperationResult<IContentView>> CreateSurpriseBoxIconAsync(string themeName, CancellationToken token)
        {
            var op = await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(_diceBoardRewardsPathResolver.ResolveBoardSurpriseBoxViewPath(themeName), DownloadSettings.Default, token);
            return op;
        }

        public Task<IOperationResult<ISurpriseBoxAnimRewardView>> CreateSurpriseBoxAnimationViewAsync(string themeName, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ISurpriseBoxAnimRewardView>(_dicePathResolver.ResolveSurpriseBoxAnimationViewPath(themeName),
                    DownloadSettings.Default, token)
                .AsInterfaceAsync<ISurpriseBoxAnimRewardView>();
        }

        /// <summary>
        /// Resolved through the board-rewards resolver, like the surprise box icon.
        /// </summary>
        public async Task<IOperationResult<IContentView>> CreateExtraDiceRollIconViewAsync(string themeName, CancellationToken token)
        {
            return await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(_diceBoardRewardsPathResolver.ResolveExtraRollViewPath(themeName), DownloadSettings.Default, token);
        }

        /// <summary>
        /// Themed fly view for side mission rewards, loaded through the interface type and
        /// converted with AsInterfaceAsync.
        /// </summary>
        public Task<IOperationResult<ISideMissionFlyRewardView>> CreateSideMissionFlyRewardViewAsync(string themeName, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ISideMissionFlyRewardView>(_dicePathResolver.ResolveSideMissionFlyRewardView(themeName),
                    DownloadSettings.Default, token)
                .AsInterfaceAsync<ISideMissionFlyRewardView>();
        }

        #endregion
    }
}
