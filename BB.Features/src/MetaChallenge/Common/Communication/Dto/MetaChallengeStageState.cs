/*
 * Stage states of a meta challenge; Unknown is -1, so Completed is 0.
 */
namespace BB.Features.MetaChallenge.Common.Communication.Dto
{
    public enum MetaChallengeStageState
    {
        Unknown = -1,
        Completed,
        Active,
        Inactive
    }
}
