/*
 * Asynchronously builds the complete-puzzle-tier popup for a city id and tier number, returning an
 * IOperationResult and taking a CancellationToken.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Inventory.Popups.Tiers.Puzzles.Views;
using Core;

namespace BB.Features.Inventory.Popups.Tiers.Puzzles.Common
{
    public interface ICompletePuzzleTierFactory
    {
        Task<IOperationResult<ICompletePuzzleTierPopup>> CreatePopupAsync(int cityId, int tierNumber,
            CancellationToken token);
    }
}
