/*
 * A composition module that registers ProductPurchaseActionFactory as the IComponentActionFactory
 * with SingleInstance, so every resolve returns the same shared factory.
 */
using BB.Features.Composition.Infra;
using Ioc;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.Actions;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases
{
    public class ProductPurchasesModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder container)
        {
            container.Register<IComponentActionFactory, ProductPurchaseActionFactory>()
                .SingleInstance();
        }
    }
}
