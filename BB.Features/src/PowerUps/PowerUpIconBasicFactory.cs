/*
 * Creates remote-loaded icon views for a single configured PowerUpType, using the seasonal icon
 * path from the path resolver. Both TryCreate overloads share CreateFeaturePowerUpIconView, which
 * returns null for any other type. They then report false, so a caller such as PowerUpViewsFactory
 * can try its next factory.
 */
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using BB.Features.PowerUps.Views;
using BB.Assets.Download;

namespace BB.Features.PowerUps
{
    public class PowerUpIconBasicFactory : IPowerUpIconFactory
    {
        private readonly PowerUpType _powerUpType;
        private readonly IPowerUpPathResolver _powerUpPathResolver;
        private readonly Monosyne.Game _game;
        private readonly IRemoteResourceLoader _remoteResourceLoader;

        public PowerUpIconBasicFactory(PowerUpType powerUpType, IPowerUpPathResolver powerUpPathResolver, Monosyne.Game game, IRemoteResourceLoader remoteResourceLoader)
        {
            _powerUpType = powerUpType;
            _powerUpPathResolver = powerUpPathResolver;
            _game = game;
            _remoteResourceLoader = remoteResourceLoader;
        }

        public bool TryCreate(PowerUpType type, out IPowerUpIconView view)
        {
            view = CreateFeaturePowerUpIconView(type);
            return view != null;
        }

        public bool TryCreate(PowerUpType type, long amount, out IPowerUpIconView view)
        {
            var featurePowerUpIconView = CreateFeaturePowerUpIconView(type);
            // SetAmount runs only when a view was created. For a non-matching type the
            // null-conditional skips it and the method returns false.
            featurePowerUpIconView?.SetAmount(amount);
            view = featurePowerUpIconView;
            return view != null;
        }

        private RemotePowerUpIconView CreateFeaturePowerUpIconView(PowerUpType type)
        {
            if (type != _powerUpType)
            {
                return null;
            }
            
            // A new view is built on every call, and instances are not cached.
            return new RemotePowerUpIconView(_game, _remoteResourceLoader, _powerUpPathResolver.GetPowerupIconPath());
        }
    }
}
