using BB.Controllers;

namespace BB.Features.Events.SidePanelEvents
{
    /// <summary>
    /// An event for the side panel, dispatched up the controller tree.
    /// </summary>
    public interface ISidePanelEvent : IEvent
    {
    }
}
