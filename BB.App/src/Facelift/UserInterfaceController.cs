/*
 * A controller that joins the ControllerBase lifecycle but does nothing in any of its four
 * lifecycle hooks.
 */
using BB.Controllers;

namespace BB.App.Facelift
{
    internal class UserInterfaceController : ControllerBase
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
