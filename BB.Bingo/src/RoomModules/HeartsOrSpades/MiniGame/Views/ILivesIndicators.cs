/*
 * Contract for lives indicators that switches off one life or switches on a given count.
 */
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Views
{
    internal interface ILivesIndicators
    {
        void SwitchOffOneLife();
        void SwitchOnLives(int livesCount);
    }
}
