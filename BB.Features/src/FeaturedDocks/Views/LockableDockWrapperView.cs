/*
 * Wraps a dock scene node with an icon slot and two state holders. SetLocked, SetUnlocked and
 * UnlockAsync all drive the lock holder between "inactive", "active" and the awaited "unlocking"
 * state, while SetComingSoon drives only the availability holder.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views
{
    internal class LockableDockWrapperView : ContentView, ILockableDockWrapperView
    {
        private readonly ContainerNode _iconPlaceholder;
        private readonly IControlComponentHolder _lockStateHolder;
        private readonly IControlComponentHolder _availabilityHolder;

        /// <summary>
        /// Two independent state holders: one for the lock state and one for availability.
        /// </summary>
        public LockableDockWrapperView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _iconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("icon_placeholder");
            // The lock state lives on the node with id "btn_visibility", not on the wrapper node
            // itself.
            _lockStateHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_visibility");
            _availabilityHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("wrapper");
        }

        public void AddIcon(AbstractNode iconNode)
        {
            _iconPlaceholder.AddChild(iconNode);
        }

        public void RemoveIcon(AbstractNode iconNode)
        {
            // Removal uses Hide rather than Dispose, so the node is not disposed here and the
            // caller can add it again.
            _iconPlaceholder.RemoveChild(iconNode, ComponentRemoveMode.Hide);
        }

        public void SetLocked()
        {
            _lockStateHolder.ToState("inactive");
        }

        public void SetUnlocked()
        {
            _lockStateHolder.ToState("active");
        }

        /// <summary>
        /// The task completes when the unlocking state transition ends, so callers can react after
        /// the animation.
        /// </summary>
        public Task UnlockAsync()
        {
            return _lockStateHolder.ToStateAsync("unlocking");
        }

        public void SetComingSoon()
        {
            // No method here moves the availability holder out of "coming_soon" again.
            _availabilityHolder.ToState("coming_soon");
        }
    }
}
