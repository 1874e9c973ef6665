/*
 * Declares the tutorial popup, a view that can be cancelled, returns a Unit result and is given
 * the required collected items count.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFireTutorialPopupView 
        : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
        void SetRequiredCollectedItemsCount(int count);
    }
}
