/*
 * Asynchronous command contract for fetching and reporting CDN server diagnostic information.
 */
using System.Threading.Tasks;

namespace BB.App.AkamaiDiagnostics.Commands
{
    public interface ILogAkamaiServerInfoCommand
    {
        Task ExecuteAsync();
    }
}
