/*
 * Puddle view contract: bound width, horizontal position, a size state named by a string, and
 * scale.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    interface IHorseRacePuddleView : IContentView
    {
        int BoundWidth { get; }
        void SetPosition(float positionX);
        void SetSizeState(string state);
        void SetScale(float scale);
    }
}
