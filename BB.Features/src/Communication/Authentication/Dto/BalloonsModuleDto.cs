/*
 * Balloons module state: the game skin, a list of balloons, items on cards per mode, a
 * tutorial-seen flag and reward views. Each balloon has a uuid, skin, route number, durationMs and
 * its own rewards.
 */
using System.Collections.Generic;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Authentication.Dto
{
    public class BalloonsModuleDto
    {
        public BalloonsGameDataDto gameData;
        public BalloonInfoDto[] balloonsData;
        /// <summary>
        /// A read-only interface, so code holding this field can read the entries but cannot add to
        /// them through it.
        /// </summary>
        public IReadOnlyCollection<BalloonPreRoundDto> itemsOnCards;
        public bool tutorialIsSeen;
        public RewardDto[] rewardViews;
    }

    public class BalloonPreRoundDto
    {
        public int modeId;

        public string skinName;
    }

    public class BalloonsGameDataDto
    {
        public string skinName;
    }

    public class BalloonInfoDto
    {
        public string balloonUuid;
        public string skinName;
        public int routeNumber;
        public int durationMs;
        public RewardDto[] rewardViews;
    }
}
