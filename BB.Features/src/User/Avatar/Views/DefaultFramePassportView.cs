/*
 * UI control whose layout comes from the scene object named in its SceneResource attribute. It
 * adds no behaviour to the base class, and its component setup only calls the base implementation.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.User.Avatar.Views
{
    [SceneResource("builtin/features/user_avatar", "default_frame_passport.object")]
    public class DefaultFramePassportView : UiControl, IDefaultFramePassportView
    {
        public DefaultFramePassportView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();
        }
    }
}
