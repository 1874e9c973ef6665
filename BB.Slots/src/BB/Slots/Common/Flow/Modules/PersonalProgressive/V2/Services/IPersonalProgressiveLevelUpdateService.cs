/*
 * Shows an awaitable upgrade presentation for a given level number.
 */
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services
{
    internal interface IPersonalProgressiveLevelUpdateService
    {
        Task ShowUpgradeAsync(int level);
    }
}
