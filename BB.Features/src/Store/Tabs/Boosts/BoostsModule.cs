/*
 * Registers the Boosts store tab's controller, its views and animators, the boost countdown holder
 * and settings, and the balance tile, title, table and tooltip pieces with the container builder.
 * Load fills in these registrations for the composition step that uses this module.
 */
using BB.Features.Store.Tabs.Boosts;
using BB.Features.Composition.Infra;
using BB.Features.Store.Tabs.Boosts.Views;
using BB.Features.Store.Tabs.Boosts.Views.Animations;
using Monosyne.Actions;
using Ioc;
using static Ioc.ContainerBuilderExtensions;
using static BB.Features.Composition.Infra.ContainerExtensions;

namespace BB.Features.Store.Tabs.Boosts
{
    internal class BoostsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterController<BoostsTabController>();
            // The tab view, the countdown holder and each balance view are marked ExternallyOwned,
            // while the animators, settings and balance components are left with the default
            // registration.
            builder.Register<IBoostTabView, BoostTabView>().ExternallyOwned();
            builder.Register<IBoostTileAnimator, BoostTileAnimator>();
            builder.Register<IBoostTabAnimator, BoostTabAnimator>();

            builder.Register<IStoreBoostsCountdownHolder, StoreBoostsCountdownHolder>().ExternallyOwned();
            builder.Register<IStoreBoostsSettings, StoreBoostsSettings>();

            builder.Register<IBoostsBalanceTileView, BoostsBalanceTileView>().ExternallyOwned();
            builder.Register<BoostBalanceItemView>().ExternallyOwned();
            builder.Register<IBoostsBalanceTitleComponent, BoostsBalanceTitleComponent>();
            builder.Register<IBoostsBalanceTileTableComponent, BoostsBalanceTileTableComponent>();
            builder.Register<IBoostsBalanceTooltipView, BoostsBalanceTooltipView>().ExternallyOwned();
            builder.Register<IBoostsBalanceTooltipItemView, BoostsBalanceTooltipItemView>().ExternallyOwned();
        }
    }
}
