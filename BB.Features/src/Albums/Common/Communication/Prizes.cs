/*
 * Rewards for completing the whole album, plus per-set completion rewards.
 */
using BB.Features.Communication.Rewards.Dto;

#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class Prizes
    {
        public RewardDto[] album_completion;
        public SetCompletion[] sets_completion;
    }
}
