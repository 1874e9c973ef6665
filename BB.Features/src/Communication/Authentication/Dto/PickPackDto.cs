/*
 * Pick pack state: id, points before and after the round, max pack id, theme, badge flag, end date
 * and items on cards.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PickPackDto
    {
        public int id;
        public int points;
        public int maxAvailablePackId;
        public string themeName;
        public bool addBffBadge;
        public long endDate;
        /// <summary>
        /// Both dictionary levels use integer keys parsed from JSON property names.
        /// </summary>
        public Dictionary<int, Dictionary<int, ItemsOnCardsDto>> itemsOnCards;
        public int pointsBeforeRound;
    }
}
