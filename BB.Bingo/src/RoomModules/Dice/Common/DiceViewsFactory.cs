/*
 * Loads the dice views through the resource command, using paths from IDicePathResolver, and fills
 * them with current data. The pre-round widget gets its goal id from the featured docks badge
 * repository and its roll count and expiry from the info model. The buy-card indicator is a holder
 * plus one animated indicator per bff bundle, awaited together. Each indicator is then hidden and
 * placed into the holder slot matching its index. The flying dice and top widget views are loaded
 * and returned without setup.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.Dice.Common.Models;
using BB.Bingo.RoomModules.Dice.PreRoundTopWidget.Views;
using BB.Bingo.RoomModules.Dice.PreRoundWidget.Views;
using BB.Bingo.RoomModules.Dice.RoundSummary.Views;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Ioc;

namespace BB.Bingo.RoomModules.Dice.Common
{
    [Injectable(typeof(IDiceViewsFactory))]
    [InjectableUsingConstructor(true)]
    internal class DiceViewsFactory : IDiceViewsFactory
    {
        /// <summary>
        /// Read once from the bff mode selected at construction time. It sets both how many
        /// indicators are loaded and how many holder slots are filled.
        /// </summary>
        private readonly int _bffBundlesAmount;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IDicePathResolver _dicePathResolver;
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;

        public DiceViewsFactory(
            ICreateResourceCommand createResourceCommand,
            IDicePathResolver dicePathResolver,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository)
        {
            _createResourceCommand = createResourceCommand;
            _dicePathResolver = dicePathResolver;
            _bffBundlesAmount = bffModuleInfoProvider.SelectedMode.Bundles.Length;
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
        }

        public async Task<IOperationResult<IDicePreRoundWidgetView>> CreateWidgetViewAsync(
            DiceInfoModel diceInfoModel,
            CancellationToken token)
        {
            var operationResult = await _createResourceCommand.ExecuteAsync<IDicePreRoundWidgetView>(_dicePathResolver.ResolvePreRoundWidgetPath(),
                DownloadSettings.Default,
                token);

            // Only a completed load is configured; any other result is passed back unchanged.
            if (operationResult.IsCompleted)
            {
                var view = operationResult.Result;
                var progress = _featuredDocksBadgeDataRepository.Get(ItemType.Dice, diceInfoModel.Id);
                var currentMissionId = progress.CurrentMission;
                // The goal id is set only when the badge data has a current mission.
                if (currentMissionId != null)
                {
                    view.SetGoalId(currentMissionId.Value);
                }
                view.SetDiceCount(diceInfoModel.Rolls);
                view.SetExpiration(diceInfoModel.ExpirationDate);
            }

            return operationResult;
        }

        public async Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(CancellationToken token)
        {
            var holderViewPath = _dicePathResolver.ResolveBuyCardsIndicatorHolderPath();
            var indicatorViewPath = _dicePathResolver.ResolveBuyCardsIndicatorPath();

            var loadingIndicatorTasks = new List<Task<OperationResult<IBuyCardAnimatedIndicatorView>>>(_bffBundlesAmount);

            // All indicator loads start here, before anything is awaited, so they run alongside
            // the holder load.
            for (var i = 0; i < _bffBundlesAmount; i++)
            {
                loadingIndicatorTasks.Add(_createResourceCommand.ExecuteAsync<IBuyCardAnimatedIndicatorView>(indicatorViewPath,
                    DownloadSettings.Default,
                    token));
            }

            // The holder load and all indicator loads are combined into one result. Item1 is the
            // holder and Item2 holds the indicators in the order they were started.
            var completeIfSuccessfulResult = await TransactionsFacade.CreateAllOrDisposeAsync(token,
                () => _createResourceCommand.ExecuteAsync<IBuyCardIndicatorBadgeHolderView>(holderViewPath, DownloadSettings.Default, token),
                TransactionFacadeHelper.WrapTasksWithFunc(loadingIndicatorTasks));
            // A cancelled combination yields an empty result rather than a partial holder.
            if (completeIfSuccessfulResult.IsCancelled)
            {
                return new OperationResult<IBuyCardIndicatorBadgeHolderView>();
            }

            var bundlesIndicator = completeIfSuccessfulResult.Result.Item1;
            // E.g. with 3 bundles, indicators 0, 1 and 2 are hidden and set into slots 0, 1 and 2
            // of the holder.
            for (var i = 0; i < _bffBundlesAmount; i++)
            {
                var view = completeIfSuccessfulResult.Result.Item2[i];
                view.Hide();
                bundlesIndicator.SetBadgeView(view, i);
            }

            return new OperationResult<IBuyCardIndicatorBadgeHolderView>(bundlesIndicator);
        }

        public Task<IOperationResult<IDiceFlyingView>> CreateDiceFlyingViewAsync(bool isBoostActive, CancellationToken token)
        {
            // An active boost selects the double dice object instead of the single dice object.
            return _createResourceCommand.ExecuteAsync<IDiceFlyingView>(isBoostActive ? _dicePathResolver.ResolveDoubleDiceFlyingViewPath() : _dicePathResolver.ResolveDiceFlyingViewPath(), 
                DownloadSettings.Default, 
                token).AsInterfaceAsync();
        }

        public Task<IOperationResult<IDicePreRoundTopWidgetView>> CreatePreRoundTopWidgetViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IDicePreRoundTopWidgetView>(_dicePathResolver.ResolvePreRoundTopWidgetPath(), 
                DownloadSettings.Default, 
                token).AsInterfaceAsync();
        }
    }
}
