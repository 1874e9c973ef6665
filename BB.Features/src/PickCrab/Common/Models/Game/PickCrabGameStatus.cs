namespace BB.Features.PickCrab.Common.Models.Game
{
    internal enum PickCrabGameStatus
    {
        /// <summary>
        /// Zero is the default, so an unset status reads as PickAvailable.
        /// </summary>
        PickAvailable = 0,
        ExtraPickOffer = 1,
        GameFinished = 2,
        // The game controller's name: picks are accepted while the game is in progress.
        GameInProgress = PickAvailable
    }
}
