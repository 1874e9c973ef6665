/*
 * Resolves every meta challenge asset path from the challenge id alone: dock icons in two
 * variants, each page, the features mods and the reward icon.
 */
namespace BB.Features.MetaChallenge.Common
{
    public interface IMetaChallengeResourcesPathResolver
    {
        string GetFeaturedDockIconPath(int challengeId);
        string GetFeaturedDockIconFaceliftPath(int challengeId);
        string GetMainPagePath(int challengeId);
        string GetRulesPagePath(int challengeId);
        string GetRoundCompletePagePath(int challengeId);
        string GetEventCompletePagePath(int challengeId);
        string GetFeaturesModsPath(int challengeId);
        string GetRewardIconPath(int challengeId);
    }
}
