using LORNEREX.Slots.Common.Flow.Modules.Common.Info;
using LORNEREX.Slots.Common.Flow.Modules.ReelStopActions.Components;
using LORNEREX.Slots.Common.Info;
using LORNEREX.Slots.Common.Reels.AnimationBehaviors;

namespace LORNEREX.Slots.Common.Flow.Modules.ReelStopActions.Info
{
    /// <summary>
    /// Module registrator that wires the reel-stop actions component and its stop-animation
    /// behaviours.
    /// </summary>
    internal class ReelStopActionsRegistrator : DefaultModuleRegistrator<ReelStopActionsModuleComponent>
    {
        public override void RegisterServices(SlotServiceRegistrar registrar)
        {
            // Both behaviours are registered under the same interface, so the component receives
            // them together as an array.
            registrar.RegisterService<IReelStopAnimationBehavior, AnticipationAnimationBehavior>();
            registrar.RegisterService<IReelStopAnimationBehavior, RegularSymbolAnimationBehavior>();
        }
    }
}
