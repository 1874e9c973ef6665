/*
 * Wraps a dauber's scene node as a UI control that exposes an id, a settable color and its content
 * manager's tag.
 */
using BB.Assets;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System.Linq;

namespace BB.Features.Inventory.CustomDaubers.Views
{
    public class CustomDauberView : UiControl, ICustomDauberView
    {
        public CustomDauberView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Takes the first node whose id matches the dauber_{0} pattern. With no match, the
            // root node's own id is used instead.
            var dauberNode = rootNode.FindByIdPattern<AbstractNode>("dauber_{0}").FirstOrDefault();
            Id = dauberNode != null
            ? dauberNode.Id
            : _rootNode.Id;
        }
        public Monosyne.Color Color { get; set; }

        public string Id { get; }

        public string ResourceTag { get => ContentManager.Tag.ToString(); }
    }
}
