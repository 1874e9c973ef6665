/*
 * Creates the powerup tab tutorial's popup, its stars view and a list of coinsCount coin views.
 * Each is wrapped in an OperationResult, and all three take a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Features.Ftue.PowerupStore {
    public interface IFtuePowerupsTabTutorialViewsFactory {
        Task<OperationResult<IFtuePowerupsTabTutorialPopup>> CreatePopupAsync(CancellationToken token);
        Task<OperationResult<IFtuePowerupsStarsView>> CreateStarsAsync(CancellationToken token);
        Task<OperationResult<IReadOnlyList<IFtuePowerupsCoinView>>> CreateCoinsAsync(int coinsCount, CancellationToken token);
    }
}
