/*
 * Scene view that wraps the event widget and switches a "wrapper" control between named states for
 * locked, unlocked and unlocking. It exposes the "widget_placeholder" container where the widget
 * itself is placed. Both nodes are looked up and verified in the constructor.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper.Views
{
    internal class PreGameRackEventWidgetWrapView : ContentView, IPreGameRackEventWidgetWrapView
    {
        #region Fields

        private readonly IControlComponentHolder _wrapper;

        #endregion

        #region Constructors

        public PreGameRackEventWidgetWrapView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _wrapper = rootNode.FindByIdAndVerify<IControlComponentHolder>("wrapper");
            WidgetPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("widget_placeholder");
        }

        #endregion

        #region Methods

        public ContainerNode WidgetPlaceholder { get; }

        public void SetLocked()
        {
            // Locked look is the control's "none" state; it is set at once, with no transition
            // awaited.
            _wrapper.ToState("none");
        }

        public void SetUnlocked()
        {
            _wrapper.ToState("static");
        }

        /// <summary>
        /// The returned task finishes when the control reaches "unlocking", which lets callers
        /// order follow-up steps after the animation.
        /// </summary>
        public Task PlayUnlockingAnimationAsync()
        {
            return _wrapper.ToStateAsync("unlocking");
        }

        #endregion
    }
}
