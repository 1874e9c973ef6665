/*
 * When loaded, this composition module registers a basic icon factory and a basic component icon
 * resolver in the container builder for the Pirate power-up type.
 */
using BB.Features.Common.Extension;
using BB.Features.Composition.Infra;
using BB.Features.PowerUps.Models;
using Ioc;

namespace BB.Features.Pirate
{
    public class PirateFeatureModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterPowerUpIconBasicFactory(PowerUpType.Pirate);
            builder.RegisterPowerUpComponentIconBasicResolver(PowerUpType.Pirate);
        }
    }
}
