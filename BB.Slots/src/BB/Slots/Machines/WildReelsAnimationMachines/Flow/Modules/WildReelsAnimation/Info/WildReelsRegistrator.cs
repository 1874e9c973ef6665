/*
 * Registers the wild reels animation module with a chosen view type and animation component. TAnim
 * is added as a framework component and TView as a view. This lets a machine supply its own
 * subclass of WildReelsAnimationComponent<TView> together with a matching view.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Info;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Components;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Views;

namespace BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Info
{
    #pragma warning disable CS1591
    internal class WildReelsRegistrator<TView, TAnim> :
        DefaultModuleRegistrator<WildReelsAnimationModuleComponent>
        where TView : class, IWildReelsAnimationView
        where TAnim : WildReelsAnimationComponent<TView>
    {
        public override void RegisterFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        {
            registrar.Register<TAnim>(null, null);
        }

        public override void RegisterViews(SlotViewsRegistrar registrar)
        {
            registrar.RegisterView<TView>();
        }
    }
    #pragma warning restore CS1591
}
