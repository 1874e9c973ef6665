/*
 * Loads PvP pre-round views from the paths the resolver gives. There is a balance widget, and a
 * badge holder filled with animated indicators, one per bundle in the selected BFF mode. Loads
 * honour the cancellation token, and results are exposed as the requested view interfaces.
 */
namespace BB.Bingo.RoomModules.Pvp.Common
{
    using System.Threading;
    using System.Threading.Tasks;
    using Assets;
    using Bingo.RoomBasis.Bff.Common;
    using Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
    using Bingo.RoomModules.Pvp.PreRound.Views;
    using Core;
    using Features.Resources;
    using Features.Resources.Remote.Models;
    using Features.Utils;
    using Utils;

    internal class PvpViewsFactory : IPvpViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPvpPathResolver _pathResolver;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        public PvpViewsFactory(ICreateResourceCommand createResourceCommand, IPvpPathResolver pathResolver, IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }

        public Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(CancellationToken token)
        {
            // The bundle count is read once, before any loading starts, so the number of
            // indicators is fixed for this call.
            int bffBundlesAmount = _bffModuleInfoProvider.SelectedMode.Bundles.Length;
            
            // The holder view is the main item and the indicator set is a sub item. The combine
            // callback receives both so the indicators can be placed into the holder.
            return new ViewFactoryFlow<IBuyCardIndicatorBadgeHolderView>(() => CreateBadgeIndicatorHolderViewAsync(token), token, "Create IBuyCardIndicatorBadgeHolderView")
                .WithSubItem(() => CreateIndicatorViewsAsync(token, bffBundlesAmount), (view, indicators) =>
                {
                    // Each indicator starts hidden and is put in the badge slot matching its index
                    // in the set.
                    indicators.Views.ForEach((indicator, i) =>
                    {
                        indicator.Hide();
                        view.SetBadgeView(indicator, i);
                    });
                }).RunAsync();
        }
        
        public Task<IOperationResult<IPvpPreRoundBalanceWidgetView>> CreatePreRoundBalanceWidgetViewAsync(CancellationToken token)
        {
            // The widget is loaded with default download settings from the pre-round bundle and
            // cast to the view interface.
            return _createResourceCommand.ExecuteAsync<IPvpPreRoundBalanceWidgetView>(_pathResolver.ResolvePreRoundBalanceWidgetViewPath(), 
                DownloadSettings.Default, token).AsInterfaceAsync<IPvpPreRoundBalanceWidgetView>();
        }
        
        private Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBadgeIndicatorHolderViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IBuyCardIndicatorBadgeHolderView>(_pathResolver.ResolveBuyCardsIndicatorHolderPath(), 
                DownloadSettings.Default, token).AsInterfaceAsync<IBuyCardIndicatorBadgeHolderView>();
        }
        
        private Task<IOperationResult<ViewsSet<IBuyCardAnimatedIndicatorView>>> CreateIndicatorViewsAsync(CancellationToken token, int bffBundlesAmount)
        {
            // The same loader, always using the indicator object path, is handed to
            // CreateAllOrDisposeAsync together with the bundle count.
            return ViewsSetHelper.CreateAllOrDisposeAsync(() => _createResourceCommand.ExecuteAsync<IBuyCardAnimatedIndicatorView>(_pathResolver.ResolveBuyCardsIndicatorPath(), 
                DownloadSettings.Default, token).AsInterfaceAsync<IBuyCardAnimatedIndicatorView>(), bffBundlesAmount, token);
        }
    }
}
