/*
 * Common base for slot components that gives the four controller lifecycle hooks empty bodies, so
 * subclasses override only the ones they need.
 */
namespace BB.Slots.Common.Info
{
    public abstract class SlotComponentBase: BB.Controllers.ControllerWithResultBase
    {
        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
