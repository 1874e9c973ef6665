namespace BB.Features.City.Models
{
    /// <summary>
    /// Unknown is the default value for a city type that was never set.
    /// </summary>
    public enum CityType
    {
        Unknown,

        Bingo,

        Slots,

        Loteria,

        /// <summary>
        /// The name of Unknown that the ticket code uses: a city of no type.
        /// </summary>
        None = Unknown,
        SweepstakesGold = 4,
        // The legacy slots map (BB.App Map/Slots) names Slots so; its lobby flow reads Bonus.
        Slot = Slots,
        Bonus = 5,
        // BB.App's Facelift lobby: the mystery city its lobby flow shows first, and its featured dock's type.
        Mystery = 6,
        Facelift = 7,
        // BB.Bingo's ShadowCardController: the city type whose collected items count whether or not they exist (as SweepstakesGold in CardAnimationViewFactory).
        Country = SweepstakesGold
    }
}
