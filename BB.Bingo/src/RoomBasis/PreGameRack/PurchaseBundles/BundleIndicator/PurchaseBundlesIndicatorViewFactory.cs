/*
 * Builds the badge holder plus one badge view per bundle in the module's selected mode and wires
 * them together. When the module is inactive it returns an empty result without loading anything.
 * The holder creator and all badge creators go together to
 * TransactionsFacade.CreateAllOrDisposeAsync, and the views are wired only if that operation
 * completes; otherwise an empty result is returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator
{
    internal class PurchaseBundlesIndicatorViewFactory : IPurchaseBundlesIndicatorViewFactory
    {
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly ICreateResourceCommand _createResourceCommand;

        public PurchaseBundlesIndicatorViewFactory(ICreateResourceCommand createResourceCommand, IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _createResourceCommand = createResourceCommand;
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }

        public async Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateAsync<TView>(string badgeHolderViewPath, string badgeViewPath, CancellationToken token)
            where TView : IBuyCardIndicatorView
        {
            if (!_bffModuleInfoProvider.IsActive)
            {
                return new OperationResult<IBuyCardIndicatorBadgeHolderView>();
            }

            var bundlesAmount = _bffModuleInfoProvider.SelectedMode.Bundles.Length;
            var onItemsCreate = new Func<Task<OperationResult<TView>>>[bundlesAmount];
            for (var i = 0; i < bundlesAmount; i++)
            {
                // The lambda captures only the path and token, so every slot loads the same badge
                // resource; a mode with 3 bundles yields 3 badge views.
                onItemsCreate[i] = () => _createResourceCommand.ExecuteAsync<TView>(badgeViewPath, DownloadSettings.Default, token);
            }

            var operation = await TransactionsFacade.CreateAllOrDisposeAsync(
                token,
                () => _createResourceCommand.ExecuteAsync<IBuyCardIndicatorBadgeHolderView>(badgeHolderViewPath, DownloadSettings.Default, token),
                onItemsCreate
            );

            if (operation.IsCompleted)
            {
                var (badgeHolderView, badgeViews) = operation.Result;
                // Each badge starts hidden and goes into holder placeholder i in index order,
                // which keeps the holder's list position equal to the bundle index; a missing
                // placeholder throws.
                for (var i = 0; i < badgeViews.Length; i++)
                {
                    badgeViews[i].Hide();
                    badgeHolderView.SetBadgeView(badgeViews[i], i);
                }

                return new OperationResult<IBuyCardIndicatorBadgeHolderView>(badgeHolderView);
            }

            return new OperationResult<IBuyCardIndicatorBadgeHolderView>();
        }
    }
}
