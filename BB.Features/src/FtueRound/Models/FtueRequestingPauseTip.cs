/*
 * Tip with configurable node options that adds nothing beyond the base iteration value and node
 * options.
 */
namespace BB.Features.FtueRound.Models
{
    public class FtueRequestingPauseTip : FtueConfigurableTipBase
    {
        public FtueRequestingPauseTip(int? iterationToShow, FtueControlNodeOptions tipNodeOptions) : base(iterationToShow, tipNodeOptions)
        {
        }
    }
}
