namespace BB.Features.ScratchCards.Models;

public enum ScratchCardsCardType
{
    /// <summary>
    /// Default is the zero value, used when no card tier is available.
    /// </summary>
    Default = 0,
    Bronze = 1,
    Silver = 2,
    Gold = 3,
    // The name BB.Bingo's start mini-game badge view shows its default state for.
    Available = Default
}
