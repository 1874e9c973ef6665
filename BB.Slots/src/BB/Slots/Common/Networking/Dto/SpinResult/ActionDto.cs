/*
 * Collects the per-spin action payload: XP and progression rewards, big win popups, jackpots,
 * personal progressive results and per-reel anticipation. It implements
 * IDataEnumerator<RewardDto>, so callers can walk both reward arrays as one sequence.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Feed.Dto;
using BB.Slots.Common.Networking.Converters.Dto;
using Newtonsoft.Json;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    public class ActionDto : IDataEnumerator<RewardDto>
    {
        public int pendingEvent;
        public int bigWinWheel;
        /// <summary>
        /// scatterState is an untyped object, so its shape is left to whoever reads it.
        /// </summary>
        public object scatterState;
        public RewardDto[] xpRewards;
        public BragInfoDto[] bragInfo;
        public RewardDto[] progressionRewards;
        public PopupBigWinDto popupBigWin;
        public PopupBigWinDto popupBigWinWheel;
        public ProgressiveJackpotDto progressiveJackpots;
        public SuperBonusPopupDto superBonus;
        public PersonalProgressiveActionDto personalProgressive;
        public PersonalProgressiveV2ActionDto personalProgressiveV2;
        /// <summary>
        /// anticipation is keyed by int and parsed through AnticipationDtoConverter.
        /// </summary>
        [JsonConverter(typeof(AnticipationDtoConverter))]
        public Dictionary<int, AnticipationDto> anticipation;
        public JackpotsV2FrameDto jackpot;

        /// <summary>
        /// Lazily yields xpRewards first, then progressionRewards, skipping whichever is null. For
        /// example, 2 XP rewards and 1 progression reward give 3 items in that order, and two null
        /// arrays give an empty sequence.
        /// </summary>
        public IEnumerable<RewardDto> Enumerate()
        {
            if(xpRewards != null)
                foreach (var reward in xpRewards)
                    yield return reward;

            if(progressionRewards != null)
                foreach(var reward in progressionRewards)
                    yield return reward;
        }
    }
}
