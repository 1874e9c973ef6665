/*
 * Availability states of a PvP event, numbered from 1, so the default 0 names no status.
 */
namespace BB.Features.Pvp.Core.Communication.Models
{
    internal enum PvpEventStatus
    {
        Available = 1,
        NotAvailable = 2,
        Expired = 3
    }
}
