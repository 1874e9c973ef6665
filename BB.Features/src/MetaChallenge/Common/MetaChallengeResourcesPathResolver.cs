/*
 * Builds the asset paths for a meta challenge's scenes and icons. Each path lives under a folder
 * named by the challenge id. Every method fills the id into a fixed format string, so two
 * challenges differ only in that one path segment.
 */
namespace BB.Features.MetaChallenge.Common
{
    internal class MetaChallengeResourcesPathResolver : IMetaChallengeResourcesPathResolver
    {
        public string GetFeaturedDockIconPath(int challengeId)
        {
            return FormatWithChallengePrefix("dynamic/features/meta_challenge/{0}/main/fd_icon/scene.object", challengeId);
        }
        
        public string GetFeaturedDockIconFaceliftPath(int challengeId)
        {
            return FormatWithChallengePrefix("dynamic/features/meta_challenge/{0}/main/fd_icon_facelift/scene.object", challengeId);
        }

        public string GetMainPagePath(int challengeId)
        {
            return FormatWithChallengePrefix("dynamic/features/meta_challenge/{0}/main/main_page/scene.object", challengeId);
        }

        public string GetRulesPagePath(int challengeId)
        {
            return FormatWithChallengePrefix("dynamic/features/meta_challenge/{0}/main/rules_page/scene.object", challengeId);
        }

        public string GetRoundCompletePagePath(int challengeId)
        {
            // The round and event completion screens share the lot_complete folder and use their
            // own object file names instead of scene.object.
            return FormatWithChallengePrefix("dynamic/features/meta_challenge/{0}/main/lot_complete/round_complete.object", challengeId);
        }

        /// <summary>
        /// This is a sibling of the round-complete object in the same lot_complete folder, so both
        /// change together if that folder moves.
        /// </summary>
        public string GetEventCompletePagePath(int challengeId)
        {
            return FormatWithChallengePrefix("dynamic/features/meta_challenge/{0}/main/lot_complete/event_complete.object", challengeId);
        }

        public string GetFeaturesModsPath(int challengeId)
        {
            // Unlike the other paths, this one names a folder (note the trailing slash), not a
            // single object file, so callers append file names to it.
            return FormatWithChallengePrefix("dynamic/features/meta_challenge/{0}/main/bingo_mod/", challengeId);
        }

        public string GetRewardIconPath(int challengeId)
        {
            return FormatWithChallengePrefix("dynamic/features/meta_challenge/{0}/main/reward_icon/scene.object", challengeId);
        }

        /// <summary>
        /// The id replaces the {0} placeholder, so challenge 12 gives
        /// "dynamic/features/meta_challenge/12/main/main_page/scene.object". A format without {0}
        /// would silently ignore the id.
        /// </summary>
        private static string FormatWithChallengePrefix(string pathFormat, int challengeId) => string.Format(pathFormat, challengeId);
    }
}
