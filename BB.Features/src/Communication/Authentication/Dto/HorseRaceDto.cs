/*
 * Horse race module state. Progress and tier lists each come in current and old copies, so both
 * states arrive in one payload. Tiers hold milestones with two separate reward arrays, rewards1
 * and rewards2, while completedMilestones records tier, milestone, place and type with the rewards
 * given.
 */
using System;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class HorseRaceDto
    {
        public string skinName;

        public HorseRaceProgressDto progressCurrent;

        public HorseRaceProgressDto progressOld;

        public HorseRaceTierDto[] tiersCurrent;

        public HorseRaceTierDto[] tiersOld;

        public int minigameMoves;

        public HorseRaceCompletedMilestoneDto[] completedMilestones;
    }

    [Serializable]
    public class HorseRaceCompletedMilestoneDto
    {
        public int tier;

        public int milestone;

        public int place;

        public int type;

        public RewardDto[] rewards;
    }

    [Serializable]
    public class HorseRaceTierDto
    {
        public int number;

        public int size;

        public int time;

        public HorseRaceMilestoneDto[] milestones;
    }

    [Serializable]
    public class HorseRaceMilestoneDto
    {
        public int number;

        public int type;

        public int puddle;

        public int position;

        public RewardDto[] rewards1;

        public RewardDto[] rewards2;
    }

    [Serializable]
    public class HorseRaceProgressDto
    {
        public int tier;

        public int progress;

        /// <summary>
        /// This is a long, unlike the int time in HorseRaceTierDto.
        /// </summary>
        public long timeEnd;
    }
}
