/*
 * Named event that also carries the card it concerns.
 */
namespace BB.Features.FtueRound.Models
{
    public class FtueCardEvent : FtueEvent
    {
        public readonly FtueCard Card;

        public FtueCardEvent(string name, FtueCard card) : base(name)
        {
            Card = card;
        }
    }
}
