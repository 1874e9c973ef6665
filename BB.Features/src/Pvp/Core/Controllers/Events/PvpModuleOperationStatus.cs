/*
 * How a PvP module operation ended; Completed is 0 and is therefore the default.
 */
namespace BB.Features.Pvp.Core.Controllers.Events
{
    internal enum PvpModuleOperationStatus
    {
        Completed,
        Failed,
        Canceled
    }
}
