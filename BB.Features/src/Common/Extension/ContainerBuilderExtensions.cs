/*
 * Registers, for each power-up type, delegates that build that type's icon factory and component
 * icon resolver. Both use a new PowerUpBasicPathResolver made from the static data's icon entry
 * for the type. The repository, Game and remote loader are resolved only when a delegate runs, not
 * at registration.
 */
using BB.Assets.Download;
using BB.Features.Communication.StaticData;
using BB.Features.FeaturedSystem;
using BB.Features.PowerUps;
using BB.Features.PowerUps.Models;
using Ioc;
using Monosyne;

namespace BB.Features.Common.Extension
{
    public static class ContainerBuilderExtensions
    {
        public static void RegisterPowerUpIconBasicFactory(this ContainerBuilder builder, PowerUpType powerUpType)
        {
            builder.RegisterDelegate(c => ResolvePowerUpIcon(c, powerUpType));
        }

        public static void RegisterPowerUpComponentIconBasicResolver(this ContainerBuilder builder, PowerUpType powerUpType)
        {
            builder.RegisterDelegate(c => ResolvePowerUpComponentIconResolver(c, powerUpType));
        }

        private static IPowerUpIconFactory ResolvePowerUpIcon(IContainer container, PowerUpType powerUpType)
        {
            var pathResolver = GetPathResolver(container, powerUpType);
            return new PowerUpIconBasicFactory(powerUpType, pathResolver, container.Resolve<Game>(), container.Resolve<IRemoteResourceLoader>());
        }

        private static IItemComponentIconResolver ResolvePowerUpComponentIconResolver(IContainer container, PowerUpType powerUpType)
        {
            var pathResolver = GetPathResolver(container, powerUpType);
            return new PowerUpComponentIconBasicResolver(powerUpType, pathResolver);
        }

        private static PowerUpBasicPathResolver GetPathResolver(IContainer container, PowerUpType powerUpType)
        {
            // Powerup is indexed by the enum's integer value, so each type reads the entry stored
            // under that number.
            return new PowerUpBasicPathResolver(container.Resolve<IStaticDataRepository>().Powerup[(int) powerUpType].icon);
        }
    }
}
