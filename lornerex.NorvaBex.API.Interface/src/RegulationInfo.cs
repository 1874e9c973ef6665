/*
 * Holds a regulation's name, description, group, country code and whether it is that country's
 * default.
 */
namespace lornerex.NorvaBex.API.Interface
{
    public class RegulationInfo
    {
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public RegulationGroup Group { get; set; }
        public string CountryCode { get; set; } = "";
        public bool IsCountryDefault { get; set; }

        //---------------------------------------------------------------

        public override string ToString()
        {
            // Returns empty text when Description is null.
            return Description ?? "";
        }
    }
}
