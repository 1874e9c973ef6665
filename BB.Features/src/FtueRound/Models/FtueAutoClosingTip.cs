/*
 * Tip with configurable node options that also carries a delay in milliseconds, DelayMs, next to
 * the base iteration value.
 */
namespace BB.Features.FtueRound.Models
{
    public class FtueAutoClosingTip : FtueConfigurableTipBase
    {
        public readonly int DelayMs;

        public FtueAutoClosingTip(int? iterationToShow, FtueControlNodeOptions tipNodeOptions,
            int delayMs) : base(iterationToShow, tipNodeOptions)
        {
            DelayMs = delayMs;
        }
    }
}
