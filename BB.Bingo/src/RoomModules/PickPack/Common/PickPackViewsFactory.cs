/*
 * Builds the pick-pack views from asset paths given by the path resolver, each load run through a
 * ViewFactoryFlow with the caller's token and a description. The buy-card indicator is made of a
 * holder plus one animated indicator per bundle of the mode selected in the bff module, each
 * hidden and placed into the holder at its index. The pre-round balance widget is loaded the same
 * way and, only when the load completes, set to the given balance and pack.
 */
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.PickPack.PreRound.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Utils;
using BB.Utils;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PickPack.Common
{
    /// <summary>
    /// Creates the pick_crab views through ViewFactoryFlow, which is given the cancellation token
    /// and a description.
    /// </summary>
    internal class PickPackViewsFactory : IPickPackViewsFactory
    {
        /// <summary>
        /// The resolver supplies asset paths, the command loads them, and the bff provider supplies
        /// the selected mode whose bundles set the indicator count.
        /// </summary>
        private readonly IPickPackPathResolver _pickPackPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        public PickPackViewsFactory(
            IPickPackPathResolver pickPackPathResolver,
            ICreateResourceCommand createResourceCommand,
            IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _pickPackPathResolver = pickPackPathResolver;
            _createResourceCommand = createResourceCommand;
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }   
        
        public Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(CancellationToken token)
        {
            // The bundle count is read when the call is made, and one indicator is created for
            // each bundle in the selected mode.
            var bffBundlesAmount = _bffModuleInfoProvider.SelectedMode.Bundles.Length;

            // The holder is the flow's main item and the indicator set its sub-item; the callback
            // pairs them by index, so with three bundles the indicators 0, 1 and 2 go to badge
            // slots 0, 1 and 2.
            return new ViewFactoryFlow<IBuyCardIndicatorBadgeHolderView>(
                    () => CreateBadgeIndicatorHolderViewAsync(token), 
                    token,
                    $"Create {nameof(IBuyCardIndicatorBadgeHolderView)}"
                    )
                .WithSubItem(
                    () => CreateIndicatorViewsAsync(token, bffBundlesAmount),
                    (view, indicators) => indicators.Views.ForEach((indicator, i) =>
                    {
                        // Each indicator is hidden as it is placed, so no badge shows until
                        // something later shows it.
                        indicator.Hide();
                        view.SetBadgeView(indicator, i);
                    })
                )
                .RunAsync();
        }

        /// <summary>
        /// The widget starts at the given balance and best available pack; the controller keeps
        /// both up to date from the event dispatcher.
        /// </summary>
        public async Task<IOperationResult<IPickPackPreRoundBalanceWidgetView>> CreatePreRoundBalanceWidgetViewAsync(int balance, int packId, CancellationToken token)
        {
            var result = await new ViewFactoryFlow<IPickPackPreRoundBalanceWidgetView>(
                () => _createResourceCommand.ExecuteAsync<IPickPackPreRoundBalanceWidgetView>(
                    _pickPackPathResolver.GetPreRoundBalanceWidgetViewPath(),
                    DownloadSettings.Default,
                    token).AsInterfaceAsync(), 
                token, 
                $"Create {nameof(IPickPackPreRoundBalanceWidgetView)}").RunAsync();

            // Result is read only for a completed load; a cancelled or failed result is passed
            // back untouched.
            if (result.IsCompleted)
            {
                result.Result.UpdateBalance(balance);
                result.Result.SetMaxAvailablePack(packId);
            }

            // The caller gets the flow's result whatever its state and has to check IsCompleted
            // before using the view.
            return result;
        }
        
        /// <summary>
        /// The count comes in as an argument instead of being read again, so it stays the one taken
        /// when the flow was built.
        /// </summary>
        private Task<IOperationResult<ViewsSet<IBuyCardAnimatedIndicatorView>>> CreateIndicatorViewsAsync(CancellationToken token, int bffBundlesAmount)
        {
            // Either all bffBundlesAmount indicators are created or the ones already made are
            // disposed.
            return ViewsSetHelper.CreateAllOrDisposeAsync<IBuyCardAnimatedIndicatorView>(
                () => _createResourceCommand.ExecuteAsync<IBuyCardAnimatedIndicatorView>(
                        _pickPackPathResolver.GetBuyCardsIndicatorPath(),
                        DownloadSettings.Default,
                        token).AsInterfaceAsync(),
                bffBundlesAmount,
                token);
        }
        
        /// <summary>
        /// A single resource load with default download settings; the indicators are added to it
        /// afterwards by the flow's sub-item step.
        /// </summary>
        private Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBadgeIndicatorHolderViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IBuyCardIndicatorBadgeHolderView>(
                        _pickPackPathResolver.GetBuyCardsIndicatorHolderPath(),
                        DownloadSettings.Default,
                        token).AsInterfaceAsync();
        }
    }
}
