/*
 * Registers the multiplier update controller and binds the multiplier service interface, sharing
 * one service instance per lifetime scope tagged "Authenticated".
 */
using BB.Features.Composition.Infra;
using BB.Features.User.Inventory.TierMultipliers;
using Ioc;

namespace BB.Features.User.Inventory.TierMultipliers.Composition
{
    public class TierMultipliersModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterController<CurrencyMultiplierUpdateController>();

            container.Register<CurrencyMultiplierService>().As<ICurrencyMultiplierService>().InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
