/*
 * Registers the power-ups tab's controller, balance tile command, views and animators with the
 * container builder.
 */
using BB.Features.Composition.Infra;
using Ioc;
using BB.Features.Store.Tabs.PowerUps.Views;
using BB.Features.Store.Tabs.PowerUps.Views.Animations;

namespace BB.Features.Store.Tabs.PowerUps
{
    internal class PowerUpsModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            builder.RegisterController<PowerUpsTabController>();
            // The balance views are registered as externally owned, so the container does not
            // dispose them; the tile and the controller dispose them.
            builder.Register<ICreatePowerUpsBalanceTileCommand, CreatePowerUpsBalanceTileCommand>();
            // The tab view is also externally owned; the controller disposes it in OnDispose.
            builder.Register<IPowerUpsTabView, PowerUpsTabView>().ExternallyOwned();
            builder.Register<IPowerUpsTileAnimator, PowerUpsTileAnimator>();
            builder.Register<IPowerUpsTabAnimator, PowerUpsTabAnimator>();

            builder.Register<IPowerUpsBalanceTileView, PowerUpsBalanceTileView>().ExternallyOwned();
            builder.Register<IPowerUpsBalanceTitleView, PowerUpsBalanceTitleView>().ExternallyOwned();
            // Title and item views become owned by the balance tile through AddOwnership in
            // SetContentViews.
            builder.Register<IPowerUpsBalanceItemView, PowerUpsBalanceItemView>().ExternallyOwned();
            // Each tooltip is created per click and disposed by the controller's using block once
            // its showing task completes.
            builder.Register<IPowerUpsBalanceTooltipView, PowerUpsBalanceTooltipView>().ExternallyOwned();
        }
    }
}
