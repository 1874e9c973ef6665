/*
 * Shows one reward icon with a top text line and an optional bottom line. The bottom line starts
 * hidden and ignored by layout, so it reserves no space until SecondDescription is set. Setting it
 * reveals the line and returns it to layout. Icons are placed under a placeholder node and scaled
 * to fit the requested size when they have a non-zero bounding rectangle.
 */
namespace BB.Features.Rewards.Views
{
    using BB.Assets;
    using ContentSystem.Scenes;
    using Monosyne.Content;
    using Monosyne.Renderers;
    using MonosyneExt;
    using Monosyne;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Layout;
    using PackageAttributes;
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("ReSharper", "InconsistentNaming")]
    [SceneResource("builtin/features/popups/shared/purchase_confirmation", "icon_with_text.object")]
    public class RewardDescriptionView : UiControl, IRewardDescriptionView
    {
        public RewardDescriptionView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _tf_bottom.Hidden = true;
            _tf_bottom.LayoutElement.Ignore = true;
        }

        public string FirstDescription
        {
            // Write-only; the text goes to the title node inside tf_top.
            set => _tf_top_tf_title.SetText(value);
        }

        public string SecondDescription
        {
            // There is no way to hide the line again once it has been shown, and an empty value
            // still reveals it.
            set
            {
                _tf_bottom.Hidden = false;
                _tf_bottom.LayoutElement.Ignore = false;
                _tf_bottom_tf_title.SetText(value);
            }
        }

        /// <summary>
        /// An icon whose content has a zero bounding rectangle is added but not scaled, since there
        /// is no size to fit from.
        /// </summary>
        public void SetIcon(IContentView icon, Size size)
        {
            _icon_placeholder.AddChild(icon);

            if (!icon.Content.BoundingRect.IsZero())
            {
                icon.Scale(size, StretchMode.AspectFit);
            }
        }

        /// <summary>
        /// Both text elements contain a node with the id tf_title, so each one is looked up within
        /// its own parent.
        /// </summary>
        protected override void InitializeComponents()
        {
            _tf_bottom = _rootNode.FindById<TextLayoutElementNode>("tf_bottom");
            _tf_top = _rootNode.FindById<TextLayoutElementNode>("tf_top");
            _icon_placeholder = _rootNode.FindById<ControlNode>("icon_placeholder");
            _tf_bottom_tf_title = _tf_bottom.FindById<TtfTextNode>("tf_title");
            _tf_top_tf_title = _tf_top.FindById<TtfTextNode>("tf_title");
            base.InitializeComponents();
        }

        private TextLayoutElementNode _tf_bottom;
        private TextLayoutElementNode _tf_top;
        private ControlNode _icon_placeholder;
        private TtfTextNode _tf_bottom_tf_title;
        private TtfTextNode _tf_top_tf_title;
    }
}
