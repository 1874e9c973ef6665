/*
 * Wraps a reward in a background item whose scene is named by WooConst.ItemBgSceneName. SetContent
 * places the given view into the item's placeholder and fits it there.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Core;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;

namespace BB.Features.WheelOfOffers.Views
{
    [SceneResource("builtin/features/woo", WooConst.ItemBgSceneName)]
    public class WheelRewardItemView : UiControl, IWheelRewardItemView
    {
        private ControlNode _item_placeholder;

        public WheelRewardItemView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        public void SetContent(IContentView view)
        {
            // The view is attached first and then scaled against the placeholder, keeping its
            // aspect ratio.
            _item_placeholder.AddChild(view);
            view.Scale(_item_placeholder, StretchMode.MaintainAspect, StretchDirection.Out);
        }

        protected override void InitializeComponents()
        {
            // Resolved before base initialization. SetContent depends on this field and fails if
            // the id is not in the scene.
            _item_placeholder  = _rootNode.FindById<ControlNode>("item_placeholder");

            base.InitializeComponents();
        }
    }
}
