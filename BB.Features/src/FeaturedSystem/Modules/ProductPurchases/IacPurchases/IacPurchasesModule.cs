/*
 * Contributes the Iac product purchase pieces to the component system by adding three
 * registrations to the container builder when the composition step calls Load.
 */
using BB.Features.Composition.Infra;
using Ioc;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.IacPurchases.Actions;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.IacPurchases.Components;

namespace BB.Features.FeaturedSystem.Modules.ProductPurchases.IacPurchases
{
    public class IacPurchasesModule : ICompositionModule
    {
        /// <summary>
        /// No SingleInstance call is made here, unlike the purchase action factory module, so these
        /// three use whatever lifetime the container applies by default.
        /// </summary>
        public void Load(Ioc.ContainerBuilder container)
        {
            // Registers the in-game currency purchase handler, binder and factory under their
            // shared interfaces.
            container.Register<IComponentActionHandler, IacProductPurchaseActionHandler>();
            container.Register<IComponentBinder, IacProductPurchaseComponentBinder>();
            container.Register<IComponentFactory, IacProductPurchaseComponentFactory>();
        }
    }
}
