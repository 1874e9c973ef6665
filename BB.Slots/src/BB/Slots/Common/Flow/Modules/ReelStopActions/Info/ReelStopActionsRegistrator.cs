/*
 * Registers two reel stop animation behaviors, anticipation and regular symbol, under one
 * interface. The module component receives that interface as an array.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.ReelStopActions.Components;
using BB.Slots.Common.Info;
using BB.Slots.Common.Reels.AnimationBehaviors;

namespace BB.Slots.Common.Flow.Modules.ReelStopActions.Info
{
    internal class ReelStopActionsRegistrator : DefaultModuleRegistrator<ReelStopActionsModuleComponent>
    {
        public override void RegisterServices(SlotServiceRegistrar registrar)
        {
            registrar.RegisterService<IReelStopAnimationBehavior, AnticipationAnimationBehavior>();
            registrar.RegisterService<IReelStopAnimationBehavior, RegularSymbolAnimationBehavior>();
        }
    }
}
