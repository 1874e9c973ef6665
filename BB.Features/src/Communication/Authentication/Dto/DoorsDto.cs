/*
 * Doors module payload split into init and summary parts that both inherit DoorsDtoBase. Either
 * part can therefore carry progress bar size and value, item placements and the two
 * PromoRewardsDto sets. Only init adds a skin name; only summary adds the time limit, reward steps
 * and per-level door arrays.
 */
using System;
using System.Collections.Generic;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class DoorsDto
    {
        public DoorsInitDto init;

        public DoorsSummaryDto summary;
    }

    public class DoorsDtoBase
    {
        public int progressBarSize;

        public int progressBarValue;

        public Dictionary<int, Dictionary<int, ItemsOnCardsDto>> itemsOnCards;

        public PromoRewardsDto progressBarRewards;

        public PromoRewardsDto minigameRewards;
    }

    public class DoorsInitDto : DoorsDtoBase
    {
        public string skinName;
    }

    public class DoorsSummaryDto : DoorsDtoBase
    {
        public int timeLimit;

        public DoorsMinigameStepDto[] steps;

        public DoorsMinigameLevelDto[] doors;
    }

    [Serializable]
    public class DoorsMinigameStepDto
    {
        public int multiplier;

        public int rewardState;
    }

    [Serializable]
    public class DoorsMinigameLevelDto
    {
        public int level;

        public DoorsMinigameLevelItemDto[] doors;
    }

    [Serializable]
    public class DoorsMinigameLevelItemDto
    {
        public int current;

        /// <summary>
        /// Nullable, so a door without an old value is null rather than 0, while current is a plain
        /// int.
        /// </summary>
        public int? old;
    }
}
