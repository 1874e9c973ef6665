/*
 * Exposes only a Start method for update polling.
 */
namespace BB.Features.Resources.Remote.Update
{
    public interface IRemoteResourceUpdatePollingService
    {
        void Start();
    }
}
