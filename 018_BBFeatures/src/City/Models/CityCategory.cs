namespace BB.Features.City.Models
{
    public enum CityCategory
    {
        Unknown,
        Bingo,
        Special,
        Slots,
        Seasonal,
        SeasonalChallenge
    }
}
