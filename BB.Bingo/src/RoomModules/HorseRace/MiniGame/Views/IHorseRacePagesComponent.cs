/*
 * Contract that hides background pages, given a left and a right screen point.
 */
using Monosyne;
namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    interface IHorseRacePagesComponent
    {
        void HideBackgroundPages(Vector2D leftScreenPoint, Vector2D rightScreenPoint);
    }
}
