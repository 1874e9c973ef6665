/*
 * A power-up icon view whose amount and type can be changed after it is created.
 */
using BB.Features.PowerUps.Models;

namespace BB.Features.PowerUps.Views
{
    public interface IGenericPowerUpIconView : IPowerUpIconView
    {
        void SetAmount(long amount);
        void SetType(PowerUpType type);
    }
}
