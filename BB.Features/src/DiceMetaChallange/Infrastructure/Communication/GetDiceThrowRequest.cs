/*
 * Meta challenge request for a dice throw, carrying whether it is an auto roll.
 */
using BB.Features.MetaChallenge.Common.Communication.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.DiceMetaChallange.Infrastructure.Communication
{
    public class GetDiceThrowRequest : GetMetaChallengeRequest
    {
        public bool isAutoRoll;
    }
}
