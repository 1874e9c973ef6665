/*
 * Builds the flying reward item views for the wheels. Each view is loaded from the fly item path
 * that IWheelsPathResolver returns and then gets a reward icon set on it. The async method creates
 * the view and a big-size icon together and yields an empty OperationResult when that is
 * cancelled. The sync method uses a small icon chosen by reward type and switches the view to its
 * small size. CreateFlyItemsConfig loads the FlyItemsConfig from the resolver's config path.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.FlyItems;
using BB.Features.Models.Rewards;
using BB.Features.ResourceConfig;
using BB.Features.Rewards;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Common
{
    internal class FlyItemsViewFactory : IFlyItemsViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IWheelsPathResolver _wheelsPathResolver;
        private readonly IAsyncUiFactory _asyncUiFactory;
        private readonly IBigSizeRewardViewFactory _bigSizeRewardViewFactory;
        private readonly IResourceConfigLoader _configLoader;

        public FlyItemsViewFactory(IUiFactory uiFactory, IRewardViewFactory rewardViewFactory,
            IWheelsPathResolver wheelsPathResolver, IAsyncUiFactory asyncUiFactory,
            IBigSizeRewardViewFactory bigSizeRewardViewFactory, IResourceConfigLoader configLoader)
        {
            _uiFactory = uiFactory;
            _rewardViewFactory = rewardViewFactory;
            _wheelsPathResolver = wheelsPathResolver;
            _asyncUiFactory = asyncUiFactory;
            _bigSizeRewardViewFactory = bigSizeRewardViewFactory;
            _configLoader = configLoader;
        }

        public async Task<OperationResult<IFlyItemView>> CreateFlyItemViewAsync(RewardModel rewardModel, CancellationToken token)
        {
            // Both creations go through CreateAllOrDisposeAsync with the same token; its result
            // pairs the item view with the icon view, in that order.
            var creationResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _asyncUiFactory.CreateAsync<IFlyItemView>(_wheelsPathResolver.GetFlyItemViewPath(), true, token),
                () => _bigSizeRewardViewFactory.CreateAsync(rewardModel, token)
                    .ThenDisposeResultIfCancelledAsync(token),
                token);
            
            // On cancellation no view is returned and SetRewardIcon is never reached, so callers
            // must check the result rather than assume a view.
            if (creationResult.IsCancelled)
            {
                return new OperationResult<IFlyItemView>();
            }

            var (view, iconView) = creationResult.Result;
            view.SetRewardIcon(iconView);

            return new OperationResult<IFlyItemView>(view);
        }

        public IFlyItemView CreateFlyItemView(RewardType type)
        {
            var view = _uiFactory.Create<IFlyItemView>(_wheelsPathResolver.GetFlyItemViewPath());
            var iconView = _rewardViewFactory.Create(type);

            view.SetRewardIcon(iconView);
            view.SetSmallSize();

            return view;
        }

        public FlyItemsConfig CreateFlyItemsConfig()
        {
            return _configLoader.GetConfig<FlyItemsConfig>(_wheelsPathResolver.GetFlyItemsConfigPath());
        }
    }
}
