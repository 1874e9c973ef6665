/*
 * Creates the scratch-card views that the room shows before a round. These are the pre-round top
 * widget and a buy-cards indicator holder filled with one animated badge per bundle of the
 * selected BFF mode. Asset paths come from the path resolver, and loading goes through the
 * create-resource command with default download settings.
 */
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.ScratchCards.PreRoundTopWidget.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ScratchCards.Common
{
    internal class ScratchCardsViewFactory : IScratchCardsViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IScratchCardsPathResolver _pathResolver;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

        public ScratchCardsViewFactory(
            ICreateResourceCommand createResourceCommand,
            IScratchCardsPathResolver pathResolver,
            IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }

        /// <summary>
        /// The badge count is read once and used both to create the badges and to attach them, so
        /// the two counts agree. After loading, each badge is hidden and placed at its bundle
        /// index; e.g. three bundles give badges at slots 0, 1 and 2. A cancelled operation yields
        /// an empty result.
        /// </summary>
        public async Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardTicketsIndicatorViewAsync(CancellationToken token)
        {
            int bffBundlesAmount = _bffModuleInfoProvider.SelectedMode.Bundles.Length;
            var operations = await TransactionsFacade.CreateAllOrDisposeAsync<IBuyCardIndicatorBadgeHolderView, IBuyCardAnimatedIndicatorView>(
                token,
                () => _createResourceCommand.ExecuteAsync<IBuyCardIndicatorBadgeHolderView>(_pathResolver.GetBuyCardsIndicatorHolderPath(), DownloadSettings.Default, token),
                CreateIndicatorViews(token, bffBundlesAmount));

            if (operations.IsCancelled)
            {
                return new OperationResult<IBuyCardIndicatorBadgeHolderView>();
            }

            var main = operations.Result.Item1;
            var litters = operations.Result.Item2;

            for (int i = 0; i < bffBundlesAmount; i++)
            {
                var litter = litters[i];
                litter.Hide();
                main.SetBadgeView(litter, i);
            }
            
            return new OperationResult<IBuyCardIndicatorBadgeHolderView>(main);
        }

        /// <summary>
        /// The load task is passed through AsInterfaceAsync so it is returned under the interface
        /// result type.
        /// </summary>
        public Task<IOperationResult<IScratchCardsPreRoundTopWidgetView>> CreatePreRoundTopWidgetViewAsync(
            CancellationToken token)
        {
            var defaultTask = _createResourceCommand.ExecuteAsync<IScratchCardsPreRoundTopWidgetView>(_pathResolver.GetPreRoundTopWidgetPath(),
                DownloadSettings.Default, token);
            return defaultTask.AsInterfaceAsync<IScratchCardsPreRoundTopWidgetView>();
        }

        /// <summary>
        /// ExecuteAsync is invoked inside the loop, so every badge download starts here, while the
        /// argument is being evaluated and before the holder's load is requested. The tasks are
        /// only wrapped in functions for the transaction helper.
        /// </summary>
        private Func<Task<OperationResult<IBuyCardAnimatedIndicatorView>>>[] CreateIndicatorViews(CancellationToken token, int bundlesAmount)
        {
            var list = new List<Task<OperationResult<IBuyCardAnimatedIndicatorView>>>(bundlesAmount);

            for (int i = 0; i < bundlesAmount; i++)
            {
                list.Add(_createResourceCommand.ExecuteAsync<IBuyCardAnimatedIndicatorView>(_pathResolver.GetBuyCardsIndicatorPath(), DownloadSettings.Default, token));
            }

            return TransactionFacadeHelper.WrapTasksWithFunc(list);
        }
    }
}
