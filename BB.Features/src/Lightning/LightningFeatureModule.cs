/*
 * Registers the basic power-up icon factory and the component icon resolver for the Lightning
 * power-up type with the container builder.
 */
using BB.Features.Common.Extension;
using BB.Features.Composition.Infra;
using BB.Features.PowerUps.Models;
using Ioc;

namespace BB.Features.Lightning
{
    public class LightningFeatureModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterPowerUpIconBasicFactory(PowerUpType.Lightning);
            builder.RegisterPowerUpComponentIconBasicResolver(PowerUpType.Lightning);
        }
    }
}
