/*
 * Content view for a wrapped event widget, with a placeholder node, synchronous locked and
 * unlocked states, and an awaitable unlocking animation.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper.Views
{
    internal interface IPreGameRackEventWidgetWrapView : IContentView, IDisposableOwner
    {
        ContainerNode WidgetPlaceholder { get; }

        void SetLocked();

        void SetUnlocked();

        Task PlayUnlockingAnimationAsync();
    }
}
