/*
 * Scene-backed control for the default avatar frame, loaded from "default_frame.object" in the
 * builtin user_avatar package. It adds no behaviour beyond UiControl, and InitializeComponents
 * only defers to the base class.
 */
using BB.Assets;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.User.Avatar.Views
{
    [SceneResource ("builtin/features/user_avatar", "default_frame.object")]
    public class DefaultFrameView : UiControl, IDefaultFrameView
    {
        public DefaultFrameView
        (
            [NotNull, ItemNotNull] ContainerNode rootNode,
            [NotNull]              IHierarchicContentManager contentManager
        ) : base (rootNode, contentManager) {}

        protected override void InitializeComponents()
        {
            base.InitializeComponents();
        }
    }
}
