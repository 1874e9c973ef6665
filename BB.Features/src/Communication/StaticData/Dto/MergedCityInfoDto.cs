/*
 * Flags whether a city is merged and how many seconds its tooltip stays.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class MergedCityInfoDto
    {
        public bool isCityMerged;
        public int toolTipDurationInSeconds;
    }
}
