/*
 * Registers the expanding wild module's views and services. These are the transition view type,
 * the name convention, the animation service backed by ExpandingWildAnimationComponent, and a reel
 * stop animation behavior. Module, framework and loose component registration and state
 * registration are left empty.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Components;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Services;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Views;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Common.Reels.AnimationBehaviors;

namespace BB.Slots.Common.Flow.Modules.ExpandingWild.Info
{
    internal class ExpandingWildRegistrator : IModuleRegistrator
    {
        #region -- Implementation --

        public void RegisterModuleComponent(
            SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar
        )
        {
            //No - op
        }

        public void RegisterFrameworkComponents(
            SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar
        )
        {
            //No - op
        }

        public void RegisterLooseComponents(SlotComponentsRegistrar<LooseSlotComponentBase> registrar)
        {
            //No - op
        }

        /// <summary>
        /// This lets the animation component's ISlotViewsFactory.TryCreateAndInitialize create an
        /// IExpandindWildView.
        /// </summary>
        public void RegisterViews(SlotViewsRegistrar registrar)
        {
            registrar.RegisterView<IExpandindWildView, ExpandindWildView>();
        }

        public void RegisterServices(SlotServiceRegistrar registrar)
        {
            registrar.RegisterService<IExpandindWildNameConvention, ExpandindWildNameConvention>();
            // ExpandingWildAnimationComponent is reached through its service interface, which
            // ExpandingWildNode takes in its constructor, rather than through
            // RegisterLooseComponents.
            registrar.RegisterService<IExpandingWildAnimationService, ExpandingWildAnimationComponent>();
            registrar.RegisterService<IReelStopAnimationBehavior, WildHitAnimationBehavior>();
        }

        public void RegisterStates(
            SlotStatesRegistrar registrar,
            ISlotStatesConfigurator statesConfigurator
        )
        {
            //No - op
        }

        #endregion
    }
}
