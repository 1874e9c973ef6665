/*
 * Holds the meta challenge id in a read-write property, so any holder of the interface can change
 * it.
 */
namespace BB.Features.DiceMetaChallange.Infrastructure
{
    internal interface IDiceMetaInfoProvider
    {
        int MetaChallengeId { get; set; }
    }
}
