/*
 * Carries the rewards returned when a tutorial step is saved and enumerates them, yielding nothing
 * when the server sends none.
 */
namespace BB.Features.Tutorial.Communication
{
    using System.Collections.Generic;
    using System.Linq;
    using BB.Features.Communication;
    using BB.Features.Communication.Rewards.Dto;

    internal class CompleteTutorialResponse : IDataEnumerator<RewardDto>
    {
        public RewardDto[] rewards;

        /// <summary>
        /// A null array becomes an empty sequence, so callers never need a null check.
        /// </summary>
        public IEnumerable<RewardDto> Enumerate() => rewards ?? Enumerable.Empty<RewardDto>();
    }
}
