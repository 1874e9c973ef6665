/*
 * An async event with one readonly flag that tells whether the requests panel opens at start.
 */
using BB.Controllers;

namespace BB.Features.Events
{
    public class OpenFriendsCenterAsyncEvent : AsyncEvent
    {
        public readonly bool OpenRequestsPanelAtStart;

        public OpenFriendsCenterAsyncEvent(bool openRequestsPanelAtStart)
        {
            OpenRequestsPanelAtStart = openRequestsPanelAtStart;
        }
    }
}
