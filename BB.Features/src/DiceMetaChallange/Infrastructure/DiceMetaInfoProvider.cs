/*
 * Settable holder of the meta challenge id that the path resolver reads.
 */
namespace BB.Features.DiceMetaChallange.Infrastructure
{
    internal class DiceMetaInfoProvider : IDiceMetaInfoProvider
    {
        public int MetaChallengeId { get; set; }
    }
}
