/*
 * Registers the shared widget views holder, one instance per Authenticated lifetime scope, then
 * lets each per-widget composition module register its own services into the same builder.
 */
namespace BB.Features.TopPanel.Widgets.Composition
{
    using BB.Features.Composition.Infra;
    using BB.Features.TopPanel.Widgets.Boosts.Composition;
    using BB.Features.TopPanel.Widgets.Coins.Composition;
    using BB.Features.TopPanel.Widgets.Common;
    using BB.Features.TopPanel.Widgets.Credits.Composition;
    using BB.Features.TopPanel.Widgets.Experience.Composition;
    using BB.Features.TopPanel.Widgets.OneReward.Composition;
    using BB.Features.TopPanel.Widgets.Piggy.Composition;
    using BB.Features.TopPanel.Widgets.PowerUps.Composition;
    using Ioc;

    public class TopPanelWidgetsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IWidgetViewsHolder, WidgetViewsHolder>().InstancePerMatchingLifetimeScope(LifetimeScopeNames.Authenticated);
            foreach (var module in _modules)
            {
                module.Load(builder);
            }
        }

        /// <summary>
        /// Load walks this array in order after the holder is registered. A new widget joins the
        /// top panel by adding its module here.
        /// </summary>
        private readonly ICompositionModule[] _modules =
        {
            new BoostsWidgetModule(),
            new CoinsModule(),
            new CreditsModule(),
            new ExperienceModule(),
            new OneRewardWidgetModule(),
            new PiggyWidgetModule(),
            new PowerUpsWidgetModule(),
        };
    }
}
