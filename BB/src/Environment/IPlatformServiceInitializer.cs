/*
 * A platform service that needs one asynchronous initialization step.
 */
using System.Threading.Tasks;

namespace BB.Environment
{
    public interface IPlatformServiceInitializer
    {
        Task InitializeAsync();
    }
}
