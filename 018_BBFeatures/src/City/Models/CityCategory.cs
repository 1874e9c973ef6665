namespace BB.Features.City.Models
{
    public enum CityCategory
    {
        Unknown,
        Bingo,
        Special,
        Slots,
        Seasonal,
        SeasonalChallenge,
        // The legacy map's high roller room (017 Map/Sections).
        HighRoller
    }
}
