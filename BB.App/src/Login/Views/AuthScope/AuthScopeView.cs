/*
 * Auth scope view bound to the authscope.object scene resource. It exposes the tips_ph node, found
 * by id in the generated InitializeComponents, as TipsPlaceholder.
 */
using PackageAttributes;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;//UI_context
using BB.Assets;

namespace BB.App.Login.Views.AuthScope
{
    [SceneResource("builtin/init", "authscope.object")]
    public partial class AuthScopeView : UiControl, IAuthScopeView
    {
        private ControlNode _tips_ph;

        public AuthScopeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        public ContainerNode TipsPlaceholder
        {
            get { return _tips_ph; }
        }
    }
}
