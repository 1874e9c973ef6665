using System;

namespace lornerex.NorvaBex.API.Interface
{
    /// <summary>
    /// Regulation break point
    /// </summary>
    public class DriverRegulation
    {
        /// <summary>
        /// The default break point is 2020-01-01 with regulation "561" in EU scope. Its Kind is
        /// Unspecified, and TimeZoneID names no zone by default.
        /// </summary>
        public DateTime Time { get; set; }  = new DateTime(2020, 1, 1);
        public string TimeZoneID { get; set; } = "";
        public string RegulationName { get; set; } = "561";
        public RegulationScope RegulationScope { get; set; } = RegulationScope.EU;

        /// <summary>The regulation's name under the older core's name.</summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public string ProviderID => RegulationName;

        //---------------------------------------------------------------

        public override string ToString()
        {
            // Time is formatted with the current culture, so this text varies between machines.
            return $"{Time} - {RegulationName} - {RegulationScope} - {TimeZoneID}";
        }
    }
}
