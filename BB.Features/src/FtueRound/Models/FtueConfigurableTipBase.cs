/*
 * Tip base that adds control node options to the iteration value it passes on to FtueTipBase.
 */
namespace BB.Features.FtueRound.Models
{
    public abstract class FtueConfigurableTipBase : FtueTipBase
    {
        public readonly FtueControlNodeOptions TipNodeOptions;

        protected FtueConfigurableTipBase(int? iterationToShow,
            FtueControlNodeOptions tipNodeOptions) : base(iterationToShow)
        {
            TipNodeOptions = tipNodeOptions;
        }
    }
}
