using System.Threading.Tasks;

namespace BB.Controllers
{
    /// <summary>
    /// An event whose sender waits until a handler calls Complete.
    /// </summary>
    public interface IAsyncEvent : IEvent
    {
        Task WaitForResultAsync();

        void Complete();
    }
}
