namespace BB.Controllers
{
    /// <summary>
    /// An event that bubbles up or dives down the controller tree.
    /// </summary>
    public interface IEvent
    {
    }
}
