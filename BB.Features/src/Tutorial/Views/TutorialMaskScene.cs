/*
 * Binds the tutorial mask scene resource and exposes its mask texture node, which
 * InitializeComponents looks up by id before the base initialization runs.
 */
using BB.Assets;
using BB.Features.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Tutorial.Views
{
    [SceneResource("builtin/hud/tutorial", "mask.object")]
    public class TutorialMaskScene : UiControl, ITutorialMaskScene
    {
        private MaskTextureNode _mask_node;

        public TutorialMaskScene(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {

        }

        public MaskTextureNode Mask => _mask_node;

        protected override void InitializeComponents()
        {
            // Mask stays null until this has run.
            _mask_node = _rootNode.FindById<MaskTextureNode>("mask_node");

            base.InitializeComponents();
        }
    }
}
