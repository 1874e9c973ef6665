/*
 * Scene view for the progress blink effect, loaded from progress_blink.object. Its root is cast to
 * a ControlNode. AnimateAsync awaits the switch to the anim state, or completes at once when the
 * object has no such state.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views
{
    [SlotResource(SlotPackages.Main, "progress_blink.object")]
    internal class ProgressBlinkView : SlotViewBase, IProgressBlinkView
    {
        private readonly ControlNode _controlNode;

        public ProgressBlinkView(ContainerNode root, IHierarchicContentManager contentManager)
            : base(root, contentManager)
        {
            _controlNode = (ControlNode) root;
        }

        public async Task AnimateAsync()
        {
            if (_controlNode.HasState("anim"))
            {
                await _controlNode.ToStateAsync("anim");
            }
        }
    }
}
