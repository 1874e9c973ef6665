/*
 * JSON shape of one holiday file, deserialized with System.Text.Json by
 * HolidayCalendar_ths.ReadFile and then converted into its per-country data; each property maps to
 * the snake_case key named in its attribute.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
namespace lornerex.NorvaBex.Core.Holidays
{
    public class HolidayFileEntry
    {
        [JsonPropertyName("date")]
        public string Date { get; set; } = string.Empty;
        [JsonPropertyName("name")]
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// NameEn and Subdiv have no default, so a missing key leaves them null; ReadFile turns
        /// null into an empty string, and an empty Subdiv marks a holiday for every region.
        /// </summary>
        [JsonPropertyName("name_en")]
        public string NameEn { get; set; }
        [JsonPropertyName("subdiv")]
        public string Subdiv { get; set; }
        [JsonPropertyName("weekly")]
        public bool Weekly { get; set; }
    }
    public class HolidayFile
    {
        [JsonPropertyName("country")]
        public string Country { get; set; } = string.Empty;
        [JsonPropertyName("generated")]
        public string Generated { get; set; } = string.Empty;
        [JsonPropertyName("source")]
        public string Source { get; set; } = string.Empty;
        /// <summary>
        /// ReadFile uses only the smallest and largest year, and an empty list gives 0 for both.
        /// </summary>
        [JsonPropertyName("years")]
        public List<int> Years { get; set; } = new List<int>();
        [JsonPropertyName("subdivisions")]
        public List<string> Subdivisions { get; set; } = new List<string>();
        [JsonPropertyName("subdivision_names")]
        public Dictionary<string, string> SubdivisionNames { get; set; } = new Dictionary<string, string>();
        [JsonPropertyName("holidays")]
        public List<HolidayFileEntry> Holidays { get; set; } = new List<HolidayFileEntry>();
    }
}
