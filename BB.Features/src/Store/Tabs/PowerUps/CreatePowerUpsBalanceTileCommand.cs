/*
 * Builds the power-ups balance tile. It first creates the tile view, then walks the grouped
 * models: each group gets one title view, followed by one item view per power-up, and each item is
 * filled with its model and an icon. The ordered list of views is handed to the tile only at the
 * end. After every asynchronous view creation it checks both the factory result's cancellation
 * flag and the token. On cancellation it disposes what has been built and returns a result
 * constructed with no value.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.PowerUps;
using BB.Features.Store.Common;
using BB.Features.Store.Tabs.PowerUps.Models;
using BB.Features.Store.Tabs.PowerUps.Views;
using BB.Utils;
using Core;

namespace BB.Features.Store.Tabs.PowerUps
{
    internal class CreatePowerUpsBalanceTileCommand : ICreatePowerUpsBalanceTileCommand
    {
        private readonly IStoreViewFactory _storeViewFactory;
        private readonly IPowerUpViewsFactory _powerUpViewsFactory;

        public CreatePowerUpsBalanceTileCommand(IStoreViewFactory storeViewFactory, IPowerUpViewsFactory powerUpViewsFactory)
        {
            _storeViewFactory = storeViewFactory;
            _powerUpViewsFactory = powerUpViewsFactory;
        }

        /// <summary>
        /// Views come from the store view factory asynchronously. Only power-up icons come from the
        /// power-up views factory, and they are created synchronously.
        /// </summary>
        public async Task<OperationResult<IPowerUpsBalanceTileView>> ExecuteAsync(StorePowerUpsGroupedItemsModel[] powerUpsModels, CancellationToken token)
        {
            var createPowerUpsBalanceTileViewResult = await _storeViewFactory.CreatePowerUpsBalanceTileAsync(token);

            // Checking the token as well catches a cancellation that arrives after the factory
            // already finished. In that case the created tile exists and goes through
            // DisposeIfCompleted.
            if (createPowerUpsBalanceTileViewResult.IsCancelled || token.IsCancellationRequested)
            {
                createPowerUpsBalanceTileViewResult.DisposeIfCompleted();
                return new OperationResult<IPowerUpsBalanceTileView>();
            }

            var balanceTileView = createPowerUpsBalanceTileViewResult.Result;

            return await FillPowerUpBalanceTileAsync(balanceTileView, powerUpsModels, token);
        }

        /// <summary>
        /// Ownership of balanceTileView passes to this method: on cancellation it disposes the tile
        /// itself. List order matters, because the tile lays views out top to bottom. For example,
        /// group A with two items and group B with one item yields [titleA, itemA1, itemA2, titleB,
        /// itemB1].
        /// </summary>
        private async Task<OperationResult<IPowerUpsBalanceTileView>> FillPowerUpBalanceTileAsync(IPowerUpsBalanceTileView balanceTileView, IEnumerable<StorePowerUpsGroupedItemsModel> powerUpsModels, CancellationToken token)
        {
            var balanceTileContentViews = new List<IContentView>();
            foreach (var powerUpsGroupedItemsModel in powerUpsModels)
            {
                var createPowerUpsBalanceTitleResult = await _storeViewFactory.CreatePowerUpsBalanceTitleAsync(token);

                if (createPowerUpsBalanceTitleResult.IsCancelled || token.IsCancellationRequested)
                {
                    createPowerUpsBalanceTitleResult.DisposeIfCompleted();
                    // The partial content views and the tile view passed in are disposed on
                    // cancellation.
                    balanceTileContentViews.ForEach(v=>v.Dispose());
                    balanceTileView.Dispose();
                    return new OperationResult<IPowerUpsBalanceTileView>();
                }

                var powerUpsBalanceTitleView = createPowerUpsBalanceTitleResult.Result;
                // DisplayGroup both switches the title's visual state and becomes the key the tile
                // later uses to find this title when animating.
                powerUpsBalanceTitleView.DisplayGroup = powerUpsGroupedItemsModel.DisplayGroup;
                balanceTileContentViews.Add(powerUpsBalanceTitleView);
                foreach (var powerUpModel in powerUpsGroupedItemsModel.Items)
                {
                    var createBalanceTileTooltipResult = await _storeViewFactory.CreatePowerUpsBalanceItemAsync(token);
                    // This is the same check as for the title. The just-created item, every view
                    // collected so far and the tile are all disposed.
                    if (createBalanceTileTooltipResult.IsCancelled || token.IsCancellationRequested)
                    {
                        createBalanceTileTooltipResult.DisposeIfCompleted();
                        balanceTileContentViews.ForEach(v => v.Dispose());
                        balanceTileView.Dispose();
                        return new OperationResult<IPowerUpsBalanceTileView>();
                    }

                    var powerUpsBalanceItemView = createBalanceTileTooltipResult.Result;
                    // SetData places this icon into the item's icon placeholder and stores the
                    // model that item clicks and amount updates read.
                    var powerUpIconView = _powerUpViewsFactory.CreateIconView(powerUpModel.Type);
                    powerUpsBalanceItemView.SetData(powerUpModel, powerUpIconView);
                    balanceTileContentViews.Add(powerUpsBalanceItemView);
                }
            }
            
            // The tile receives its content only after every view exists, so a cancelled run never
            // leaves a partly filled tile.
            balanceTileView.SetContentViews(balanceTileContentViews);
            return new OperationResult<IPowerUpsBalanceTileView>(balanceTileView);
        }
    }
}
