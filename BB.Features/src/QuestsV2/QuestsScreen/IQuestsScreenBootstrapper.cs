/*
 * Runs quests screen startup for a controller, and can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.QuestsV2.QuestsScreen
{
    internal interface IQuestsScreenBootstrapper
    {
        Task RunAsync(ControllerBase controller, CancellationToken token);
    }
}
