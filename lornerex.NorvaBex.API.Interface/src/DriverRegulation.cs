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

        // A row of the regulation report of the driver's documents view (DriverDocumentsView.LoadRegulations):
        // the period, the regulation's reset time, the sources behind it, the card event in it, the card and the
        // vehicle unit. Shown only, not stored.
        [System.Text.Json.Serialization.JsonIgnore] public DateTime TimeFrom { get; set; }
        [System.Text.Json.Serialization.JsonIgnore] public DateTime TimeTo { get; set; }
        [System.Text.Json.Serialization.JsonIgnore] public DateTime ResetTime { get; set; }
        [System.Text.Json.Serialization.JsonIgnore] public DriverRegulationFlags Flags { get; set; }
        [System.Text.Json.Serialization.JsonIgnore] public EventFaultType? Event { get; set; }
        [System.Text.Json.Serialization.JsonIgnore] public string CardNumber { get; set; } = "";
        [System.Text.Json.Serialization.JsonIgnore] public string ExtendedSerialNumber { get; set; } = "";

        //---------------------------------------------------------------

        public override string ToString()
        {
            // Time is formatted with the current culture, so this text varies between machines.
            return $"{Time} - {RegulationName} - {RegulationScope} - {TimeZoneID}";
        }
    }
}
