/*
 * Holds the immutable tuning values for the featured boats: the deceleration and speed used by the
 * boats' motion, and the singular and plural day and hour texts for closing badges.
 */
namespace BB.App.Facelift.UserInterface.Featured.Models
{
    public class FeaturedBoatsConfig
    {
        public readonly float BoatDeceleration;
        public readonly float BoatVelocityScreenPerSecond;
        public readonly string DayLeftText;
        public readonly string DaysLeftText;
        public readonly string HourLeftText;
        public readonly string HoursLeftText;

        /// <summary>
        /// Fallback set of values, e.g. 0.155 deceleration per frame and a speed of 0.33 screen
        /// widths per second.
        /// </summary>
        public static readonly FeaturedBoatsConfig Default = new FeaturedBoatsConfig(0.155f, 0.33f, "Day Left!",
            "Days Left!", "Hour Left!", "Hours Left!");

        public FeaturedBoatsConfig(float boatDeceleration, float boatVelocityScreenPerSecond, string dayLeftText,
            string daysLeftText, string hourLeftText, string hoursLeftText)
        {
            BoatDeceleration = boatDeceleration;
            BoatVelocityScreenPerSecond = boatVelocityScreenPerSecond;
            DayLeftText = dayLeftText;
            DaysLeftText = daysLeftText;
            HourLeftText = hourLeftText;
            HoursLeftText = hoursLeftText;
        }
    }
}
