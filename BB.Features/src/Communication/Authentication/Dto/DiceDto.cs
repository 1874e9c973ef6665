/*
 * Dice module state for a city: theme, end date, rolls, item placements on cards, pre-round widget
 * type and widget progress. DiceProgressDto keeps valueBeforeRound beside value and maxValue, so
 * the before and after values arrive together with the cap.
 */
using System;
using System.Collections.Generic;
using BB.Features.Dice.Communication.Dtos.Roll;

namespace BB.Features.Communication.Authentication.Dto
{
    public class DiceDto
    {
        public string themeName;

        public bool addBffBadge;

        public long endDate;

        public Dictionary<int, Dictionary<int, ItemsOnCardsDto>> itemsOnCards;

        public int rolls;

        public int id;

        public DiceProgressDto progress;

        public PreRoundWidgetType widgetType;

        public WidgetDataDto widgetProgress;
    }

    [Serializable]
    public class DiceProgressDto
    {
        public int totalCollectedRolls;

        public int collectedRollsToDisplay;

        public int valueBeforeRound;

        public int maxValue;

        public int value;
    }
}
