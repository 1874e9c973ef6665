/*
 * Registers the credits-and-coins store tab's controller, its tab view and its tab animator with
 * the container; the view is marked externally owned, and the controller disposes it itself.
 */
using BB.Features.Store.Tabs.CreditsCoins.Views;
using BB.Features.Store.Tabs.CreditsCoins.Views.Animations;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.Store.Tabs.CreditsCoins
{
    internal class CreditsCoinsModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            builder.RegisterController<CreditsCoinsTabController>();
            builder.Register<ICreditsCoinsTabView, CreditsCoinsTabView>().ExternallyOwned();
            builder.Register<ICreditsCoinsTabAnimator, CreditsCoinsTabAnimator>();
        }
    }
}
