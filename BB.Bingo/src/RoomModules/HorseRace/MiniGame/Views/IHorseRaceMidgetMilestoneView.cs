/*
 * Midget milestone view contract with horizontal placement, milestone type, and win or complete
 * states.
 */
using BB.Assets;
using BB.Bingo.RoomModules.HorseRace.Common.Models;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    interface IHorseRaceMidgetMilestoneView : IContentView
    {
        void SetPosition(float positionX);
        void SetType(HorseRaceMilestoneType type);
        void SetStateWin();
        void SetStateComplete();
    }
}
