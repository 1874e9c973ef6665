/*
 * Milestone view contract with the same setters as the midget milestone. It adds ShowPromoReward,
 * which takes another content view.
 */
using BB.Assets;
using BB.Bingo.RoomModules.HorseRace.Common.Models;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    interface IHorseRaceMilestoneView: IContentView
    {
        void SetPosition(float positionX);
        void SetType(HorseRaceMilestoneType type);
        void SetStateWin();
        void SetStateComplete();
        void ShowPromoReward(IContentView view);
    }
}
