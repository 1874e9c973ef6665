/*
 * Wheels setup with total win, win type and an optional restored frame; IsRestored is true exactly
 * when RestoredFrame is non-null.
 */
using BB.Features.Feed.Model;
using BB.Slots.Common.Networking.Models.SpinResult;

namespace BB.Slots.Features.BigWinWheels.Controllers.Parameters
{
    internal class BigWinWheelsControllerParams
    {
        public long TotalWin;
        public BigWinType WinType;
        public BigWinWheelsFrameModel RestoredFrame;
        public bool IsRestored => RestoredFrame != null;
    }
}
