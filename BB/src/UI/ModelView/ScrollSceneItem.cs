/*
 * Base scroll item built from a scene container. Its size is taken from the container's bounds at
 * construction, and the wrappers produced by WrapChildren become the Views that the list shows.
 * Disposing disposes each wrapper.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.UI.ModelView
{
    public class ScrollSceneItem : UiControl, IScrollItem
    {
        protected List<ContainerNode> WrappedDetachedSceneObjects;

        protected ScrollSceneItem(ContainerNode containerNode, IHierarchicContentManager contentManager) :
            base(containerNode, contentManager)
        {
            ItemSize = containerNode.BoundingRect.Size();

            WrappedDetachedSceneObjects = containerNode.WrapChildren();
        }

        public IReadOnlyList<GameComponent> Views => WrappedDetachedSceneObjects;
        /// <summary>
        /// Fixed at construction unless a subclass sets it through the protected setter.
        /// </summary>
        public Size ItemSize { get; protected set; }

        protected override void OnDispose()
        {
            foreach (var o in WrappedDetachedSceneObjects)
                o.Dispose();
        }
    }
}
