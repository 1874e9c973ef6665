/*
 * Gives or takes an amount of points for a meta challenge id.
 */
namespace BB.Features.MetaChallenge.Common
{
    public interface IMetaChallengeEventDispatcher
    {
        void GivePoints(int metaChallengeId, int amount);
        void TakePoints(int metaChallengeId, int amount);
    }
}
