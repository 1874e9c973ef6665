/*
 * Runs the craft API calls through the shared save-up pipeline in the base class. Each method
 * gives CallAndConvertAsync the raw call, the matching CraftConverter method, its own event id, a
 * view context, a flag and an optional post-step. Open and spend pass the view context and true,
 * and they feed the converted game data into ICraftDataUpdater. Close passes no view context,
 * false and no post-step, so the updater never sees close results.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Controllers;
using BB.Features.Craft.Common.Communication.Contract;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.SaveUpGame.Common;
using BB.Features.Craft.Common.Models;
using BB.Features.ErrorHandling;

namespace BB.Features.Craft.Common.Communication
{
    internal class CraftCommunicationService : SaveUpCommunicationServiceBase, ICraftCommunicationService
    {
        /// <summary>
        /// Consecutive event ids, one for each operation, handed to the base pipeline so it can
        /// tell open, spend and close results apart.
        /// </summary>
        private const int GameStartResultEventId = 116000;
        private const int GameRewardResultEventId = 116001;
        private const int GameCloseResultEventId = 116002;

        private readonly ICraftApi _craftApi;
        private readonly ICraftConverter _dataConverter;
        private readonly ICraftDataUpdater _craftDataUpdater;

        public CraftCommunicationService(
            System.Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            ICraftApi craftApi,
            ICraftConverter dataConverter,
            ICraftDataUpdater craftDataUpdater)
            : base(networkExecutionStrategyBuilderFactory)
        {
            _craftApi = craftApi;
            _dataConverter = dataConverter;
            _craftDataUpdater = craftDataUpdater;
        }

        public Task<IOperationResult<SaveUpDataModel<CraftOpenGameModel>>> OpenGameAsync(
            int craftId,
            IViewContext viewContext,
            CancellationToken token)
        {
            return CallAndConvertAsync(
                () => _craftApi.OpenAsync(craftId),
                _dataConverter.ConvertToOpenGameModel,
                GameStartResultEventId,
                viewContext,
                token,
                true,
                m =>
                {
                    // Only a result that carries data updates the shared game data. An empty
                    // result leaves the updater's last state in place.
                    if (m.HasData)
                    {
                        _craftDataUpdater.UpdateData(m.Data.GameData);
                    }
                });
        }

        public Task<IOperationResult<SaveUpDataModel<CraftSpendSymbolsModel>>> SpendSymbolsAsync(
            int craftId,
            IViewContext viewContext,
            CancellationToken token)
        {
            return CallAndConvertAsync(
                () => _craftApi.SpendAsync(craftId),
                _dataConverter.ConvertToSpendSymbolsModel,
                GameRewardResultEventId,
                viewContext,
                token,
                true,
                m =>
                {
                    // Same guard as in open: spend refreshes the shared game data only when its
                    // model has data.
                    if (m.HasData)
                    {
                        _craftDataUpdater.UpdateData(m.Data.GameData);
                    }
                });
        }

        public Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> CloseGameAsync(
            int craftId,
            CancellationToken token)
        {
            // No view context, false and a null post-step: closing only converts the features and
            // does not touch ICraftDataUpdater.
            return CallAndConvertAsync(
                () => _craftApi.CloseAsync(craftId),
                _dataConverter.ConvertToCloseModel,
                GameCloseResultEventId,
                null,
                token,
                false,
                null);
        }
    }
}
