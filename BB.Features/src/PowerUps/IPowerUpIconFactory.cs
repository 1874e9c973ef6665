/*
 * Creates power-up icon views by type, optionally with an amount, using the try pattern: the bool
 * reports success and the view comes out through the out parameter.
 */
using BB.Features.PowerUps.Models;
using BB.Features.PowerUps.Views;

namespace BB.Features.PowerUps
{
    public interface IPowerUpIconFactory
    {
        bool TryCreate(PowerUpType type, out IPowerUpIconView view);
        bool TryCreate(PowerUpType type, long amount, out IPowerUpIconView view);
    }
}
