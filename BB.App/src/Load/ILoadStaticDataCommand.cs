/*
 * Loads static data asynchronously with a view context and cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.App.Load
{
    internal interface ILoadStaticDataCommand
    {
        /// <summary>
        /// earlyStaticDataUpdate is a Task that already exists when the call is made, so the
        /// command can await work that started before it.
        /// </summary>
        Task ExecuteAsync(Task earlyStaticDataUpdate, IViewContext viewContext, CancellationToken token);
    }
}
