/*
 * Shows a custom tab background whose description text is set through SetDescription.
 */
using BB.Assets;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views
{
    internal class CustomTabBackgroundView : UiControl, ICustomTabBackgroundView
    {
        private readonly AbstractTextRendererNode _descriptionTextNode;

        public CustomTabBackgroundView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Looks up "message_tf" through the base class's _rootNode; SetDescription writes
            // straight to that node.
            _descriptionTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("message_tf");
        }

        public void SetDescription(string description)
        {
            _descriptionTextNode.SetText(description);
        }
    }
}
