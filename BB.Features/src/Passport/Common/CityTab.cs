namespace BB.Features.Passport.Common
{
    using BB.Features.City.Models;

    /// <summary>
    /// City tabs; Undefined is 0.
    /// </summary>
    public enum CityTab
    {
        Undefined = 0,
        BingoMap = 1,
        BingoSeasonal = 2,
        BingoBonus = 3,
        Slots = 4,
        /// <summary>
        /// The passport's name of Undefined: no tab chosen yet.
        /// </summary>
        None = Undefined,
    }

}
