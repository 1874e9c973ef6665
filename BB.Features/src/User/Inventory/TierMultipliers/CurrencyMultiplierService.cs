/*
 * Fetches the user's per-currency tier multipliers from the user API and writes them into the
 * session's inventory model. The public method wraps the fetch in a silent-request network
 * execution strategy, which runs the private request method under the given cancellation token.
 * The response then updates the stored multipliers and the store tier panel flag.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.User;
using BB.Features.Communication.User.Model;
using BB.Features.ErrorHandling;
using BB.Features.Payments.Flows.Modules.InGameCurrency.Models;
using BB.Features.User.Models;
using XLog;

namespace BB.Features.User.Inventory.TierMultipliers
{
    internal class CurrencyMultiplierService : ICurrencyMultiplierService
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CurrencyMultiplierService));

        private readonly IUserApi _userApi;
        private readonly GameSession _gameSession;
        private readonly INetworkExecutionStrategyBuilder _networkExecutionStrategyBuilder;

        public CurrencyMultiplierService(
            IUserApi userApi,
            GameSession gameSession,
            INetworkExecutionStrategyBuilder networkExecutionStrategyBuilder)
        {
            _userApi = userApi;
            _gameSession = gameSession;
            _networkExecutionStrategyBuilder = networkExecutionStrategyBuilder;
        }

        public Task UpdateTierMultipliersAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            Log.Info("Updating tier multipliers");

            return _networkExecutionStrategyBuilder
                .ForSilentRequest()
                .Build()
                .ExecuteAsync(UpdateTierMultipliersInternalAsync, cancellationToken);
        }

        private async Task UpdateTierMultipliersInternalAsync()
        {
            Log.Info("Requesting multipliers");

            var result = await _userApi.GetMultipliersAsync();

            // The model is filled in place rather than replaced, so anyone holding the same
            // TierMultipliersModel sees the new values.
            FillTierMultipliersModel(_gameSession.UserInventory.TierMultipliers, result);
        }

        private static void FillTierMultipliersModel(TierMultipliersModel tierMultipliersModel,
            UserMultipliersResponse multipliersResult)
        {
            Log.Trace("Filling tier multipliers model");

            // Each currency in the response is assigned to its entry, and entries for currencies
            // the response omits are not cleared. For example, a currency stored at 2 keeps 2 when
            // the response does not list it.
            foreach (KeyValuePair<CurrencyType, int> pair in multipliersResult.tier_multipliers)
            {
                tierMultipliersModel.MultiplierByCurrencyType[pair.Key] = pair.Value;
                Log.Trace($"{pair.Key} updated with {pair.Value}");
            }

            // The panel flag is set from the response every time, after the multipliers.
            tierMultipliersModel.IsStoreTierPanelEnabled = multipliersResult.tierPanel;
        }
    }
}
