/*
 * Supplies the format string for meta challenge video paths.
 */
namespace BB.Features.MetaChallenge.Common
{
    internal interface IMetaChallengeSettings
    {
        string VideoPathFormat { get; }
    }
}
