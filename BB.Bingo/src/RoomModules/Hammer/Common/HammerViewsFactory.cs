/*
 * Creates the hammer module's views and components by loading assets from paths supplied by the
 * path resolver, then filling them with data read from the info provider. Plain asset views are
 * returned straight from the resource command. The egg badge, ladder, progress bar and round bar
 * views also have rewards, values or limits set before they are returned. Loaded results are
 * checked for cancellation, and a cancelled load comes back as a cancelled result or a new empty
 * OperationResult. Round-model methods need RoundModel set, and the ladder needs MinigameModel
 * set, so Collect must have stored them first.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.Hammer.MiniGame.Views;
using BB.Bingo.RoomModules.Hammer.MiniGame.Views.HammerLadder;
using BB.Bingo.RoomModules.Hammer.PreRoundBar;
using BB.Bingo.RoomModules.Hammer.RoundBar;
using BB.Bingo.RoomModules.Hammer.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.Rewards.Command;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.Common
{
    public class HammerViewsFactory : IHammerViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IHammerPathResolver _pathResolver;
        private readonly IHammerInfoProvider _hammerModuleInfoProvider;
        /// <summary>
        /// Called once per surprise-box container to get a promos manager, which is disposed in the
        /// same method.
        /// </summary>
        private readonly System.Func<IPromosManager> _roundPromosManagerCreatefunc;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IPurchaseBundlesIndicatorViewFactory _createPurchaseBundlesIndicatorBadgeViewCommand;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public HammerViewsFactory(ICreateResourceCommand createResourceCommand, IHammerPathResolver pathResolver,
            IHammerInfoProvider hammerModuleInfoProvider, System.Func<IPromosManager> roundPromosManagerCreatefunc,
            IRewardViewFactory rewardViewFactory, IPurchaseBundlesIndicatorViewFactory createPurchaseBundlesIndicatorBadgeViewCommand, ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _hammerModuleInfoProvider = hammerModuleInfoProvider;
            _roundPromosManagerCreatefunc = roundPromosManagerCreatefunc;
            _rewardViewFactory = rewardViewFactory;
            _createPurchaseBundlesIndicatorBadgeViewCommand = createPurchaseBundlesIndicatorBadgeViewCommand;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        /// <summary>
        /// Loads the egg badge, then fills its rewards component with the round progress bar's
        /// rewards.
        /// </summary>
        public async Task<OperationResult<IHammerPreRoundBarView>> CreateEggBadgeAsync(System.Threading.CancellationToken token)
        {
            OperationResult<IHammerPreRoundBarView> createViewOperation = await
                _createResourceCommand.ExecuteAsync<IHammerPreRoundBarView>(
                    _pathResolver.ResolveEggBadgeViewPath(),
                    DownloadSettings.Default, token);

            // A cancelled load is passed on as is, with no view to dispose.
            if (createViewOperation.IsCancelled)
            {
                return createViewOperation;
            }

            var eggBadgeView = createViewOperation.Result;

            // Cancellation is checked again after the load so the loaded view is disposed here
            // instead of being handed to the caller.
            if (token.IsCancellationRequested)
            {
                eggBadgeView.Dispose();
                return new OperationResult<IHammerPreRoundBarView>();
            }

            await _setupRewardsComponentCommand.ExecuteAsync(eggBadgeView.RewardsComponent,
                _hammerModuleInfoProvider.RoundModel.ProgressBarModel.Rewards,
                token);

            // Reward setup can also run into cancellation; the view is disposed and an empty
            // result is returned instead of the loaded one.
            if (token.IsCancellationRequested)
            {
                eggBadgeView.Dispose();
                return new OperationResult<IHammerPreRoundBarView>();
            }

            return createViewOperation;
        }

        public Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>>
            CreateBuyCardFlamesIndicatorBadgeAsync(System.Threading.CancellationToken token)
        {
            // Holder path comes first and badge path second; the badge is created as an
            // IBuyCardIndicatorView.
            return _createPurchaseBundlesIndicatorBadgeViewCommand.CreateAsync<IBuyCardIndicatorView>(
                _pathResolver.ResolveBuyCardFlamesIndicatorBadgeHolderPath(),
                _pathResolver.ResolveBuyCardFlamesIndicatorBadgePath(), token);
        }

        public Task<OperationResult<IProgressBarIncreaseAnimView>> CreateProgressBarIncreasingAnimationViewAsync(
            System.Threading.CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IProgressBarIncreaseAnimView>(
                    _pathResolver.ResolveProgressBarIncreasingAnimationViewPath(),
                    DownloadSettings.Default, token);
        }

        public Task<OperationResult<IHammerSmallRewardView>> CreateSmallRewardViewAsync(bool isPromo,
            string rewardText, System.Threading.CancellationToken token)
        {
            // The promo flag only picks which asset is loaded; both go through the same text
            // setup.
            return CreateGeneralRewardViewAsync(isPromo ? _pathResolver.ResolvePromoSmallRewardViewPath() :
                _pathResolver.ResolveSmallRewardViewPath(), rewardText, token);
        }

        public Task<OperationResult<IHammerSummarySpecialBoxView>> CreateSpecialBoxSummaryViewAsync(System.Threading.CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IHammerSummarySpecialBoxView>(
                _pathResolver.ResolveSpecialBoxSummaryViewPath(), DownloadSettings.Default, token);
        }

        /// <summary>
        /// The promo flag picks between the promo and plain summary reward assets.
        /// </summary>
        public Task<OperationResult<IHammerSummarySmallRewardView>> CreateSummarySmallRewardViewAsync(bool isPromo,
            System.Threading.CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IHammerSummarySmallRewardView>(isPromo ?
                _pathResolver.ResolvePromoSummarySmallRewardViewPath() : _pathResolver.ResolveSummarySmallRewardViewPath(),
                DownloadSettings.Default, token);
        }

        /// <summary>
        /// Builds the ladder from the minigame's ladder levels and adds an external rewards
        /// container for each level that shows a surprise box.
        /// </summary>
        public async Task<OperationResult<IHammerLadderComponent>> CreateLadderComponentAsync(ContainerNode rootNode,
            System.Threading.CancellationToken token)
        {
            var ladder = new HammerLadderComponent(rootNode,
                _hammerModuleInfoProvider.MinigameModel.LadderLevel);

            // Levels are handled one after another, with each container load awaited before the
            // next level.
            foreach (var levelModel in _hammerModuleInfoProvider.MinigameModel.LadderLevel)
            {
                if (levelModel.ShowSurpriseBox)
                {
                    // A surprise-box level must carry at least one special box reward, because
                    // First throws on an empty collection; only the first reward is shown.
                    RewardModel specialBoxRewardModel = levelModel.SpecialBoxRewards.First();
                    OperationResult<IHammerExternalRewardsContainerView> externalRewardsContainerOperation =
                        await CreateExternalRewardsContainerViewAsync(specialBoxRewardModel,
                            token);

                    // Cancellation ends the whole ladder build with an empty result; containers
                    // already set on the ladder stay there.
                    if (externalRewardsContainerOperation.IsCancelled)
                    {
                        return new OperationResult<IHammerLadderComponent>();
                    }

                    // The container is attached at the level's position in LadderLevel, e.g. the
                    // third level goes to index 2.
                    ladder.SetExternalReward(externalRewardsContainerOperation.Result,
                        _hammerModuleInfoProvider.MinigameModel.LadderLevel.IndexOf(levelModel));
                }
            }

            return new OperationResult<IHammerLadderComponent>(ladder);
        }

        /// <summary>
        /// Built synchronously on the given node with nothing to load.
        /// </summary>
        public IHammerDragonComponent CreateDragonComponent(ContainerNode rootNode)
        {
            return new HammerDragonComponent(rootNode);
        }

        /// <summary>
        /// The component is built right away from the progress bar model's value and size; asset
        /// work happens only when reward components are requested.
        /// </summary>
        public async Task<OperationResult<IHammerProgressBarComponent>>
            CreateProgressBarComponentAsync(ContainerNode containerNode,
                bool withRewardsComponent, System.Threading.CancellationToken token)
        {
            var model = _hammerModuleInfoProvider.RoundModel.ProgressBarModel;

            var view = new HammerProgressBarComponent(containerNode, model.ProgressBarValue, model.ProgressBarSize, withRewardsComponent);

            if (withRewardsComponent)
            {
                // The grand rewards component and the win animation's grand rewards component get
                // the same rewards and are set up at the same time; both must finish before
                // cancellation is checked.
                await Task.WhenAll(_setupRewardsComponentCommand.ExecuteAsync(view.GrandRewardsComponent, model.Rewards,
                        token),
                    _setupRewardsComponentCommand.ExecuteAsync(view.WinAnimationGrandRewardsComponent, model.Rewards,
                        token));

                // Cancellation during setup returns an empty result, but the built component is
                // not disposed.
                return token.IsCancellationRequested ? new OperationResult<IHammerProgressBarComponent>() :
                    new OperationResult<IHammerProgressBarComponent>(view);
            }

            return new OperationResult<IHammerProgressBarComponent>(view);
        }

        /// <summary>
        /// Loads the round progress bar as the caller's view type and sets its maximum, indicator
        /// limit and current value without animation.
        /// </summary>
        public async Task<OperationResult<TView>>
            CreateRoundBarViewAsync<TView>(int progressMax, int progeressValue, int indicatorsLimit,
                System.Threading.CancellationToken token)
            where TView : IHammerRoundBarView
        {
            var resourcePath = _pathResolver.ResolveRoundProgressBarViewPath();

            var loadingResult = await _createResourceCommand.ExecuteAsync<TView>(
                resourcePath,
                DownloadSettings.Default,
                token);

            if (loadingResult.IsCancelled)
            {
                return loadingResult;
            }

            var roundBar = loadingResult.Result;

            // Maximum and indicator limit are set before the static value is applied.
            roundBar.SetProgressMax(progressMax);
            roundBar.SetIndicatorsLimit(indicatorsLimit);

            roundBar.SetProgressStatic(progeressValue);

            return loadingResult;
        }

        public Task<OperationResult<IHammerEggRewardSummaryView>> CreateHammerEggRewardSummaryViewAsync(System.Threading.CancellationToken token)
        {
            var resourcePath = _pathResolver.ResolveEggRewardSummaryViewPath();

            return _createResourceCommand.ExecuteAsync<IHammerEggRewardSummaryView>(
                resourcePath,
                DownloadSettings.Default,
                token);
        }

        /// <summary>
        /// Shared by the plain and promo small reward views; only the asset path differs.
        /// </summary>
        private async Task<OperationResult<IHammerSmallRewardView>> CreateGeneralRewardViewAsync(string path,
            string rewardText, System.Threading.CancellationToken token)
        {
            OperationResult<IHammerSmallRewardView> createView = await _createResourceCommand.ExecuteAsync<IHammerSmallRewardView>(
                path,
                DownloadSettings.Default, token);

            // The text is set only on a completed load; any other outcome is returned unchanged.
            if (createView.IsCompleted)
            {
                createView.Result.SetRewardText(rewardText);
            }

            return createView;
        }

        /// <summary>
        /// Loads the container for a surprise-box reward and puts a reward view built from that
        /// reward inside it.
        /// </summary>
        private async Task<OperationResult<IHammerExternalRewardsContainerView>> CreateExternalRewardsContainerViewAsync(RewardModel reward, 
            System.Threading.CancellationToken token)
        {
            OperationResult<IHammerExternalRewardsContainerView> createView = await _createResourceCommand.ExecuteAsync<IHammerExternalRewardsContainerView>(
                _pathResolver.ResolveExternalRewardsContainerViewPath(),
                DownloadSettings.Default, token);

            // A cancelled load is turned into a new empty result rather than the original
            // cancelled one.
            if(createView.IsCancelled)
            {
                return new OperationResult<IHammerExternalRewardsContainerView>();
            }

            IHammerExternalRewardsContainerView view = createView.Result;
            
            // A promos manager is created here and disposed after the reward view is set, so
            // nothing keeps it.
            IPromosManager controller = _roundPromosManagerCreatefunc();
            IContentView rewardView = _rewardViewFactory.Create(reward, null);
            
            view.SetRewardView(rewardView);
            controller.Dispose();

            return new OperationResult<IHammerExternalRewardsContainerView>(view);
        }
    }
}
