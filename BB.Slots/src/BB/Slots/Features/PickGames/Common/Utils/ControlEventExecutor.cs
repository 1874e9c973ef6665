/*
 * Executor that switches its node to the state named by the event parameter and reports that
 * state's duration to Accepted subscribers.
 */
namespace BB.Slots.Features.PickGames.Common.Utils
{
    using Monosyne.Scene.Components;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using Monosyne.Scene.V3;

    public class ControlEventExecutor : AbstractEventExecutor
    {
        public ControlEventExecutor(ContainerNode target) : base(target)        
        {
        }

        protected override void HandleEvent(ControlEvent e)
        {
            Control.ToState(e.Param);
            // The duration is cast to int before being reported, so any fractional part is
            // truncated.
            Accept((int)Control.FindStateDuration(e.Param));
        }
    }
}
