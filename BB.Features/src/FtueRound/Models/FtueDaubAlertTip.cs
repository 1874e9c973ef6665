/*
 * Tip carrying the daub alert's fly duration in milliseconds, plus the base iteration value.
 */
namespace BB.Features.FtueRound.Models
{
    public class FtueDaubAlertTip : FtueTipBase
    {
        public readonly int DaubAlertFlyDurationMs;

        public FtueDaubAlertTip(int? iterationToShow,
            int daubAlertFlyDurationMs) : base(iterationToShow)
        {
            DaubAlertFlyDurationMs = daubAlertFlyDurationMs;
        }
    }
}
