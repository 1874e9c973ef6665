/*
 * Launches a pick option flow from PickOptionData as an awaitable task.
 */
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Modules.PickOption.Data;

namespace BB.Slots.Common.Flow.Modules.PickOption.Services
{
    internal interface IPickOptionLauncher
    {
        Task LaunchAsync(PickOptionData data);
    }
}
