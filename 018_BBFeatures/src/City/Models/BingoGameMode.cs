namespace BB.Features.City.Models
{
    public enum BingoGameMode
    {
        Regular,
        FtueBcs,
        Ftue,
        Normal
    }
}
