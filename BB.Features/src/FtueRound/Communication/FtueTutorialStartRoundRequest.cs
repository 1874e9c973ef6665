/*
 * Start-round request carrying instrumentation: the count of cards played, and an item id and card
 * index for each shadow card.
 */
namespace BB.Features.FtueRound.Communication
{
    internal class FtueTutorialStartRoundRequest : FtueTutorialRequestBase
    {
        public FtueStartRoundInstrumentationDto instrumentation;
    }

    internal class FtueStartRoundInstrumentationDto
    {
        public int cardsPlayed;
        public FtueShadowCardInfoDto[] shadowCards;
    }

    internal class FtueShadowCardInfoDto
    {
        public int itemId;
        public int cardIndex;
    }
}
