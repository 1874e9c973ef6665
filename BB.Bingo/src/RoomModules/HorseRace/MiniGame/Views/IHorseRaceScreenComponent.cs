/*
 * Contract that reports the world positions of the left and right screen sides.
 */
using Monosyne;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    interface IHorseRaceScreenComponent
    {
        Vector2D LeftScreenSideWorldPosition { get; }
        Vector2D RightScreenSideWorldPosition { get; }
    }
}
