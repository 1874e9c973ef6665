/*
 * Decides once, at construction, whether the bingo points service can be used; both the social
 * network feature setting and the Zuul service setting must be on. The result is not recomputed
 * afterwards.
 */
using BB.Features.Bsn;

namespace BB.Features.BingoPoints.BingoPointsService
{
    public class BingoPointsStatusProvider : IBingoPointsStatusProvider
    {
        public BingoPointsStatusProvider(IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            IBingoPointsSettings bingoPointsSettings)
        {
            var isBhabykActive = bingoSocialNetworkSettings.IsBingoPointsFeatureActive;
            var isZuulServiceActive = bingoPointsSettings.ZuulServiceEnabled;
            ServiceAvailable = isBhabykActive && isZuulServiceActive;
        }

        public bool ServiceAvailable { get; }
    }
}
