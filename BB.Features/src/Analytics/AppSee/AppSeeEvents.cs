/*
 * Builds the named AppSee events. Each method names its event after itself through nameof. It
 * either adds no fields or adds exactly one key/value field through CreateEventWithOneField.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BB.Features.Analytics.AppSee
{
    [PublicAPI]
    public static class AppSeeEvents
    {
        /// <summary>
        /// This field key is shared by the three city-based events, so all of them report the city
        /// under the same key.
        /// </summary>
        private const string CityName = "cityName";

        public static AppSeeEvent CityEntered(string cityName)
        {
            return CreateEventWithOneField(nameof(CityEntered), CityName, cityName);
        }

        public static AppSeeEvent BundlePurchased(string cityName)
        {
            return CreateEventWithOneField(nameof(BundlePurchased), CityName, cityName);
        }

        public static AppSeeEvent CardsPurchased(string cityName)
        {
            return CreateEventWithOneField(nameof(CardsPurchased), CityName, cityName);
        }

        public static AppSeeEvent Purchase()
        {
            return new AppSeeEvent(nameof(Purchase));
        }

        public static AppSeeEvent FirstPurchase()
        {
            return new AppSeeEvent(nameof(FirstPurchase));
        }

        public static AppSeeEvent DailyBonusCollected()
        {
            return new AppSeeEvent(nameof(DailyBonusCollected));
        }

        /// <summary>
        /// The level is stored as text under newLevel, so level 12 becomes the field newLevel =
        /// "12".
        /// </summary>
        public static AppSeeEvent LevelUp(long level)
        {
            return CreateEventWithOneField(nameof(LevelUp), "newLevel", level.ToString());
        }

        /// <summary>
        /// A new dictionary is created on every call, so no two events share a field collection.
        /// </summary>
        private static AppSeeEvent CreateEventWithOneField(string eventName, string fieldKey, string fieldValue)
        {
            return new AppSeeEvent(eventName, new Dictionary<string, string> {{fieldKey, fieldValue}});
        }
    }
}
