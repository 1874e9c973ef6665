/*
 * Declares a view over card selection that returns a world position used as the target for the Bff
 * bundle.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
    internal interface ICatchAndFireBffOverCardSelectionView : IContentView, IDisposableOwner
    {
        Vector2D GetBffBundleTargetWorldPosition();
    }
}
