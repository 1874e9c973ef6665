/*
 * Updates the currency tier multipliers asynchronously, given a view context and a cancellation
 * token.
 */
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.User.Inventory.TierMultipliers
{
    public interface ICurrencyMultiplierService
    {
        #region Public Methods

        Task UpdateTierMultipliersAsync(IViewContext viewContext, CancellationToken cancellationToken);

        #endregion
    }
}
