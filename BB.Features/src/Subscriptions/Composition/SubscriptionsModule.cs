/*
 * Registers the subscription facade, the two Elite commands, the inventory join controller and its
 * factory, and the Elite welcome popup view in the IoC container.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.Subscriptions.Elite.Commands;
using BB.Features.Subscriptions.Elite.Controllers;
using BB.Features.Subscriptions.Elite.Views;
using Ioc;

namespace BB.Features.Subscriptions.Composition
{
    class SubscriptionsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // One facade instance is shared within each lifetime scope tagged "Authenticated".
            container.Register<ISubscriptionFacade, SubscriptionFacade>().InstancePerMatchingLifetimeScope("Authenticated");

            //Elite
            container.Register<IShowEliteWelcomePopupCommand, ShowEliteWelcomePopupCommand>();
            container.Register<IShowEliteBenefitsCommand, ShowEliteBenefitsCommand>();

            // This is added as one implementation of IFeatureControllerFactory, next to any others
            // registered for that interface.
            container.Register<IFeatureControllerFactory, JoinEliteFromInventoryFeatureControllerFactory>();
            container.RegisterController<JoinEliteFromInventoryFeatureController>();
            
            container.RegisterContentView<IEliteWelcomePopup, EliteWelcomePopup>();
        }
    }
}
