/*
 * Exposes a user agent string along with an async initialization step.
 */
using System.Threading.Tasks;

namespace BB.Environment
{
    public interface IUserAgentProvider
    {
        string UserAgent { get; }
        Task InitializeAsync();
    }
}
