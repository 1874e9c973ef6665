using BB.Controllers;

namespace BB.Features.Postcard.Events
{
    /// <summary>
    /// Marker event with no payload.
    /// </summary>
    public class PostcardCloseEvent : IEvent
    {
    }
}
