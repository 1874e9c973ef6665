/*
 * Scene-backed control for the guest avatar picture, loaded from "avatar_guest.object" in the
 * builtin user_avatar package. Like the default frame view it adds nothing to UiControl, and
 * InitializeComponents only calls the base.
 */
using BB.Assets;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.User.Avatar.Views
{
    [SceneResource ("builtin/features/user_avatar", "avatar_guest.object")]
    public class GuestAvatarView : UiControl, IGuestAvatarView
    {
        public GuestAvatarView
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
