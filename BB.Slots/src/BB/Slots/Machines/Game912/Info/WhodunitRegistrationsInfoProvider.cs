/*
 * Makes the hit animation behavior the reel stop animation behavior for this machine.
 */
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Common.Reels.AnimationBehaviors;

namespace BB.Slots.Machines.Game912.Info
{
    internal class WhodunitRegistrationsInfoProvider : DefaultSlotRegistrationsInfoProvider
    {
        public WhodunitRegistrationsInfoProvider(ISlotStatesConfigurator statesConfigurator,
            ISlotComponentRegistrarComposer[] composers)
            : base(statesConfigurator, composers)
        {
        }

        /// <summary>
        /// The base ConfigureServices is not invoked, so this is the only binding this override
        /// makes.
        /// </summary>
        protected override void ConfigureServices(SlotServiceRegistrar registrar)
        {
            registrar.RegisterService<IReelStopAnimationBehavior, HitAnimationBehavior>();
        }
    }
}
