/*
 * Outcome of selecting a mini-game: Success is 0, the default, and Error is 1.
 */
namespace BB.Bingo.RoomModules.GemsCards.Common.Models
{
    enum SelectMinigameResultType
    {
        Success,
        Error
    }
}
