/*
 * Creates power-up icon views by type. The direct version can take an amount. The async version
 * takes a cancellation token and wraps the view in an operation result.
 */
using BB.Features.PowerUps.Models;
using BB.Features.PowerUps.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.PowerUps
{
    public interface IPowerUpViewsFactory
    {
        IPowerUpIconView CreateIconView(PowerUpType type);
        IPowerUpIconView CreateIconView(PowerUpType type, long amount);
        Task<OperationResult<IPowerUpIconView>> CreateIconViewAsync(PowerUpType type, CancellationToken token);
    }
}
