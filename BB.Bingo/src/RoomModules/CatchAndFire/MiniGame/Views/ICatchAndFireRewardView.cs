/*
 * Declares a reward slot that wraps another content view and returns an action that shows it.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFireRewardView : IContentView, IDisposableOwner
    {
        AbstractAction GetShowAction();
        void SetRewardView(IContentView view);
    }
}
