/*
 * Start-round reply; its roundUuid is stored on the round model.
 */
namespace BB.Features.FtueRound.Communication
{
    internal class FtueTutorialStartRoundResponse
    {
        public string roundUuid;
    }
}
