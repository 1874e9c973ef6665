namespace BB.Features.City.Models
{
    public enum CityCategory
    {
        Unknown,
        // The gradual unlock facade's name for the unknown category.
        Undefined = Unknown,
        Bingo,
        Special,
        Slots,
        Seasonal,
        SeasonalChallenge,
        // The legacy map's high roller room (BB.App Map/Sections).
        HighRoller
    }
}
