/*
 * Gathers localized tip strings by reading consecutive numeric text keys from LanguageManager. The
 * list holds city-specific tips and generic tips, plus guest, multi-tier and seasonal tips when
 * the flags and the city model call for them. Each group is read from a fixed key range and
 * appended in that order.
 */
using System.Collections.Generic;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using XLog;

namespace BB.Bingo.RoomBasis.PreGameRack.WaitRack
{
    internal class WaitRackTipsBox
    {
        #region Constants

        /// <summary>
        /// Base added to city id times CityIdOffset to form the first key of a city's tips.
        /// </summary>
        private const int CityTipIndexMask = 900000;
        private const int CityIdOffset = 100;
        private const int CityTipIndexCount = 99;
        private const int SeasonalTipStartIndex = 999700;
        private const int SeasonalTipEndIndex = 999799;
        private const int MultitierTipStartIndex = 999800;
        private const int MultitierTipEndIndex = 999899;
        private const int GuestGameTipStartIndex = 999900;
        private const int GuestGameTipEndIndex = 999999;
        private const int GenericGameTipStartIndex = 900000;
        private const int GenericGameTipEndIndex = 900099;

        #endregion

        /// <summary>
        /// Group order in the result is city, generic, guest, multi-tier, seasonal; the caller may
        /// reorder it.
        /// </summary>
        public static List<string> GetCityTips(CityModel city, bool supportsGuestTips)
        {
            var tips = new List<string>(GetCityTips(city));

            // tips that are common for all cities
            tips.AddRange(GetGenericGameTips());

            if (supportsGuestTips)
            {
                tips.AddRange(GetGuestGameTips());
            }

            // Multi-tier tips are added only for cities where IsMultipleTurnIn is true.
            if (city.IsMultipleTurnIn)
            {
                tips.AddRange(GetMultitierTips());
            }

            if (city.Category == CityCategory.SeasonalChallenge)
            {
                tips.AddRange(GetSeasonalTips());
            }

            return tips;
        }

        private static List<string> GetSeasonalTips()
        {
            return GetTips(SeasonalTipStartIndex, SeasonalTipEndIndex);
        }

        private static List<string> GetMultitierTips()
        {
            return GetTips(MultitierTipStartIndex, MultitierTipEndIndex);
        }

        private static List<string> GetGuestGameTips()
        {
            return GetTips(GuestGameTipStartIndex, GuestGameTipEndIndex);
        }

        private static List<string> GetCityTips(CityModel city)
        {
            // Example: city id 3 gives keys from 900300 up to 900399.
            return GetTips(CityTipIndexMask + (city.Id * CityIdOffset),
                CityTipIndexMask + (city.Id * CityIdOffset) + CityTipIndexCount);
        }

        private static List<string> GetGenericGameTips()
        {
            return GetTips(GenericGameTipStartIndex, GenericGameTipEndIndex);
        }

        private static List<string> GetTips(int startIndex, int endIndex)
        {
            var tipsInRange = new List<string>();

            // Keys are read upward from startIndex. Reading stops at the first key LanguageManager
            // lacks, so a gap ends the group early. If startIndex itself is missing, the result is
            // empty.
            for (var index = startIndex; index < endIndex; index++)
            {
                if (!LanguageManager.ContainsKey(index))
                {
                    break;
                }

                tipsInRange.Add(LanguageManager.GetText(index));
            }

            return tipsInRange;
        }
    }
}
