/*
 * Coloring module state, split into widget data, the last round result and item placements on
 * cards in a two-level int-keyed map. ColoringRoundDto keeps both previous and current bar
 * progress, so both values come from one payload. timeEndDate is nullable, so null means no end
 * date was sent.
 */
using System.Collections.Generic;

namespace BB.Features.Communication.Authentication.Dto
{
    public class ColoringDto
    {
        public ColoringWidgetDataDto widgetData;

        public ColoringRoundDto roundResult;

        public Dictionary<int, Dictionary<int, ItemsOnCardsDto>> itemsOnCards;
    }

    public class ColoringWidgetDataDto
    {
        public int coloringId;

        public int themeId;

        public int coloringItemBalance;

        public long? timeEndDate;
    }

    public class ColoringRoundDto
    {
        public int previousBarProgress;

        public int currentBarProgress;

        public int totalWonColoringItems;

        public int barCompleteCount;

        public int coloringItemsPerCompletedBar;
    }
}
