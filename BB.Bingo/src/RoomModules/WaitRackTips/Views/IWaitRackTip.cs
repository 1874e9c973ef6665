/*
 * Describes a tip view that can be set to an empty or an animated state.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.WaitRackTips.Views
{
    internal interface IWaitRackTip : IContentView, IDisposableOwner
    {
        void SetEmptyState();

        void SetAnimatedState();
    }
}
