/*
 * Loads PickCrab views through the resource command, using paths from the path resolver. The
 * pre-round widget is a single load. The buy-card indicator is a holder view plus one animated
 * indicator per bundle of the selected mode, and each indicator is hidden and attached to the
 * holder at its index. Both loads run through ViewFactoryFlow with a descriptive name and the
 * caller's token.
 */
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.PickCrab.PreRound.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Utils;
using BB.Utils;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PickCrab.Common
{
    internal class PickCrabViewsFactory : IPickCrabViewsFactory
    {
        private readonly IPickCrabPathResolver _pickCrabPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        public PickCrabViewsFactory(
            IPickCrabPathResolver pickCrabPathResolver,
            ICreateResourceCommand createResourceCommand,
            IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _pickCrabPathResolver = pickCrabPathResolver;
            _createResourceCommand = createResourceCommand;
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }   
        
        public Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(CancellationToken token)
        {
            // The bundle count is read once, before the flow runs, and it fixes how many indicator
            // views are requested.
            var bffBundlesAmount = _bffModuleInfoProvider.SelectedMode.Bundles.Length;

            return new ViewFactoryFlow<IBuyCardIndicatorBadgeHolderView>(
                    () => CreateBadgeIndicatorHolderViewAsync(token), 
                    token,
                    $"Create {nameof(IBuyCardIndicatorBadgeHolderView)}"
                    )
                .WithSubItem(
                    () => CreateIndicatorViewsAsync(token, bffBundlesAmount),
                    (view, indicators) => indicators.Views.ForEach((indicator, i) =>
                    {
                        indicator.Hide();
                        view.SetBadgeView(indicator, i);
                    })
                )
                .RunAsync();
        }

        /// <summary>
        /// The path comes from the pre-round bundle id, which on first use reads the skin name from
        /// the info provider's model.
        /// </summary>
        public Task<IOperationResult<IPickCrabPreRoundBalanceWidgetView>> CreatePreRoundBalanceWidgetViewAsync(CancellationToken token)
        {
            return new ViewFactoryFlow<IPickCrabPreRoundBalanceWidgetView>(
                () => _createResourceCommand.ExecuteAsync<IPickCrabPreRoundBalanceWidgetView>(
                    _pickCrabPathResolver.GetPreRoundBalanceWidgetViewPath(),
                    DownloadSettings.Default,
                    token).AsInterfaceAsync(), 
                token, 
                $"Create {nameof(IPickCrabPreRoundBalanceWidgetView)}").RunAsync();
        }
        
        private Task<IOperationResult<ViewsSet<IBuyCardAnimatedIndicatorView>>> CreateIndicatorViewsAsync(CancellationToken token, int bffBundlesAmount)
        {
            // All indicators are created from the same indicator path. The helper receives the
            // per-view factory together with the count and the token.
            return ViewsSetHelper.CreateAllOrDisposeAsync<IBuyCardAnimatedIndicatorView>(
                () => _createResourceCommand.ExecuteAsync<IBuyCardAnimatedIndicatorView>(
                        _pickCrabPathResolver.GetBuyCardsIndicatorPath(),
                        DownloadSettings.Default,
                        token).AsInterfaceAsync(),
                bffBundlesAmount,
                token);
        }
        
        private Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBadgeIndicatorHolderViewAsync(CancellationToken token)
        {
            // The holder is the main item of the flow, and the indicators are attached to it as
            // its sub item.
            return _createResourceCommand.ExecuteAsync<IBuyCardIndicatorBadgeHolderView>(
                        _pickCrabPathResolver.GetBuyCardsIndicatorHolderPath(),
                        DownloadSettings.Default,
                        token).AsInterfaceAsync();
        }
    }
}
