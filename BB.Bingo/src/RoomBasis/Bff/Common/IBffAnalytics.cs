/*
 * Reports a mode upgrade with an integer indication and a feature string.
 */
namespace BB.Bingo.RoomBasis.Bff.Common
{
    public interface IBffAnalytics
    {
        void SendModeUpgraded(int indication, string feature);
    }
}
