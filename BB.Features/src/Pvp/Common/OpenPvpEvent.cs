/*
 * Event asking to open a PvP by id, carrying an expiry flag.
 */
using BB.Controllers;

namespace BB.Features.Pvp.Common
{
    internal class OpenPvpEvent : IEvent
    {
        public readonly int PvpId;
        public readonly bool IsExpired;

        public OpenPvpEvent(int pvpId, bool isExpired)
        {
            PvpId = pvpId;
            IsExpired = isExpired;
        }
    }
}
