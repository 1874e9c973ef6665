namespace BB.Features.FtueRound.Models
{
    /// <summary>
    /// Tip to explain an user that a ball should be used to daub a matching cell
    /// </summary>
    public class FtueMatchingBallTip : FtueTipBase
    {
        /// <summary>
        /// A null iterationToShow is passed through to the base tip unchanged.
        /// </summary>
        public FtueMatchingBallTip(int? iterationToShow) : base(iterationToShow)
        {
        }
    }
}
