/*
 * Attribute that binds a view class to a path pattern inside a slot package. An optional city id
 * limits where it applies, and -1 means all cities.
 */
using System;

namespace BB.Slots.Common.Views
{
    public class SlotResourceAttribute : Attribute
    {
        public readonly string PathPattern;

        private readonly int _applicableCityId;

        public SlotResourceAttribute(SlotPackages package, string objectPath, int applicableCityId = -1)
        {
            _applicableCityId = applicableCityId;
            PathPattern = SlotSceneUtils.GetPathPattern(package, objectPath);
        }

        /// <summary>
        /// With the default -1 any city matches; with 3, only city 3 matches.
        /// </summary>
        public bool IsApplicableForCity(int cityId)
        {
            return _applicableCityId == -1 || _applicableCityId == cityId;
        }
    }
}
