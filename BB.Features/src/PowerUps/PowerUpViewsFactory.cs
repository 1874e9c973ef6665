/*
 * Picks the icon view for a power-up. The injected factories are asked in array order and the
 * first that succeeds wins; if none does, a generic icon from the UI factory is used. The amount
 * overload applies the amount to whichever view is returned, and the async method wraps the
 * type-only lookup.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.PowerUps.Models;
using BB.Features.PowerUps.Views;
using Core;
using Core.Utils;

namespace BB.Features.PowerUps
{
    public class PowerUpViewsFactory : IPowerUpViewsFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IPowerUpIconFactory[] _factories;
        public PowerUpViewsFactory(IUiFactory uiFactory, IPowerUpIconFactory[] factories)
        {
            _uiFactory = uiFactory;
            _factories = factories;
        }


        public IPowerUpIconView CreateIconView(PowerUpType type)
        {
            // The order of _factories sets precedence. With an empty array, every type gets the
            // default icon.
            foreach (var factory in _factories)
            {
                if (factory.TryCreate(type, out var iconView))
                {
                    return iconView;
                }
            }
            
            return CreateDefaultIcon(type);
        }

        public IPowerUpIconView CreateIconView(PowerUpType type, long amount)
        {
            foreach (var factory in _factories)
            {
                if (factory.TryCreate(type, amount, out var iconView))
                {
                    return iconView;
                }
            }
            
            var defaultIcon = CreateDefaultIcon(type);
            defaultIcon.SetAmount(amount);
            return defaultIcon;
        }

        public Task<OperationResult<IPowerUpIconView>> CreateIconViewAsync(PowerUpType type, CancellationToken token)
        {
            // Only the type-only overload has an async form. Its result and cancellation come back
            // inside the OperationResult that AsyncOps.TryOnBackgroundThread produces.
            return AsyncOps.TryOnBackgroundThread(() => CreateIconView(type), token);
        }

        private IGenericPowerUpIconView CreateDefaultIcon(PowerUpType type)
        {
            var defaultIcon = _uiFactory.Create<IGenericPowerUpIconView>(true);
            defaultIcon.SetType(type);
            return defaultIcon;
        }
    }
}
