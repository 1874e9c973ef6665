using BB.Controllers;

namespace BB.Features.Chef.Popup.Common.Events
{
    /// <summary>
    /// Base class for events that specifically reference the Chef popup.
    /// Intended as a way to group all Chef-specific events.
    /// </summary>
    public class ChefEvent : IEvent
    {
        
    }
}
