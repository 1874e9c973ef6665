/*
 * Life animation content view with two states, hidden and default.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.Gacha.MiniGame.Views
{
    interface ILifeAnimationView: IContentView
    {
        void Hide();
        void Default();
    }
}
