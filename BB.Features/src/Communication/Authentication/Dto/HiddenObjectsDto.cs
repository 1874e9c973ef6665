/*
 * Hidden-objects module: a pre-round widget, game data, round result and item placements on cards.
 * The widget's progress pairs the active level number and rewards with the last level number and
 * rewards, so both arrive in one payload. RoundDataDto has the same single totalWonSymbols field
 * as CraftRoundDataDto.
 */
using System.Collections.Generic;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.HiddenObjects.Common.Communication.Dtos;

namespace BB.Features.Communication.Authentication.Dto
{
    public class HiddenObjectsDto
    {
        public PreRoundWidgetDto bcsWidget;

        public GameDataDto gameData;

        public RoundDataDto roundResult;

        public Dictionary<int, Dictionary<int, ItemsOnCardsDto>> itemsOnCards;
    }

    public class RoundDataDto
    {
        public int totalWonSymbols;
    }

    public class PreRoundWidgetDto
    {
        public PreRoundWidgetType widgetType;

        public HiddenObjectsProgressDto progress;
    }

    public class HiddenObjectsProgressDto
    {
        public int activeLevelNumber;

        public RewardDto[] activeLevelRewards;

        public int lastLevelNumber;

        public RewardDto[] lastLevelRewards;
    }
}
