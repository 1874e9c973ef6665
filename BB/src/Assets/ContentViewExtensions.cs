/*
 * Helpers that treat an IContentView as its root ContainerNode for attaching, detaching, scaling
 * and temporary reparenting. Attaching a view to a container adds its node and registers the view
 * through AddOwnership. The view-based RemoveChild drops that ownership before detaching, and with
 * WithPendingEvents it disposes the view itself. MoveToCanvas returns a disposable that puts a
 * node back under its original parent.
 */
using System;
using System.Linq;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Layouts;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Utils;

namespace BB.Assets
{
    public static class ContentViewExtensions
    {
        public static void Initilize(this IContentView @this) => @this.Content.Initialize();

        public static void Deinitilize(this IContentView @this) => @this.Content.Deinitialize();

        public static void AddChild(this IContentView @this, AbstractNode abstractNode)
        {
            @this.Content.AddChild(abstractNode);
        }

        public static void RemoveChild(this IContentView @this, AbstractNode abstractNode,
            ComponentRemoveMode mode = ComponentRemoveMode.Normal)
        {
            @this.Content.RemoveChild(abstractNode, mode);
        }

        public static int GetMaxDrawOrderOfChild(this ContainerNode @this)
        {
            // Returns one above the highest child draw order, e.g. children at 2 and 5 give 6.
            // Enumerable.Max throws on a container with no children.
            return @this.Children.Max(x => x.DrawOrder) + 1;
        }

        public static void AddChildAsLast(this ContainerNode @this, IContentView contentView)
        {
            @this.AddChildWithDrawOrder(contentView, @this.GetMaxChildDrawOrder() + 1);
        }

        public static void AddChildAsFirst(this ContainerNode @this, IContentView contentView)
        {
            @this.AddChildWithDrawOrder(contentView, @this.GetMinChildDrawOrder() - 1);
        }

        public static void AddChildWithDrawOrder(this ContainerNode @this, IContentView contentView, int drawOrder)
        {
            // The draw order is set before the node is added, so the node joins the container
            // already carrying the new order.
            contentView.Content.DrawOrder = drawOrder;
            @this.AddChild(contentView);
        }

        public static void AddChild(this ContainerNode @this, IContentView contentView)
        {
            @this.AddChild(contentView.Content);
            // The view is handed to the container with AddOwnership; the view overload of
            // RemoveChild calls RemoveOwnership to undo this.
            @this.AddOwnership(contentView);
        }

        public static IDisposable AddChildModal(this ContainerNode @this, IContentView contentView)
        {
            @this.AddChild(contentView);
            // Disposing the returned handle detaches the view in Silent mode and drops its
            // ownership.
            return new DisposableSource(() => { @this.RemoveChild(contentView, ComponentRemoveMode.Silent); });
        }

        public static void AddLayoutElement<TLayoutContentView>(this AbstractLayoutGroupNode @this,
            TLayoutContentView contentView)
            where TLayoutContentView : ILayoutElementHolder, IContentView
        {
            @this.AddChild((IContentView) contentView);

            // The node goes in through the view overload, which also takes ownership, and the
            // view's layout element is then appended to the group.
            @this.AbstractLayoutGroup.AddElement(contentView.LayoutElementInterface);
        }

        public static void RemoveLayoutElement<TLayoutContentView>(this AbstractLayoutGroupNode @this,
            TLayoutContentView contentView, ComponentRemoveMode mode = ComponentRemoveMode.Normal)
            where TLayoutContentView : ILayoutElementHolder, IContentView
        {
            @this.RemoveChild(contentView, mode);
            // IndexOf gives -1 when the element was never added; in that case only the child is
            // removed.
            var indexOf = @this.AbstractLayoutGroup.IndexOf(contentView.LayoutElementInterface);
            if (indexOf > -1)
            {
                @this.AbstractLayoutGroup.RemoveElementAt(indexOf);
            }
        }

        public static void RemoveChild(this ContainerNode @this, IContentView contentView,
            ComponentRemoveMode mode = ComponentRemoveMode.Normal)
        {
            if (contentView == null)
                return;

            @this.RemoveOwnership(contentView);

            // WithPendingEvents is not passed on to the node. The node is detached in Silent mode,
            // and the view is disposed directly, because its ownership was released just above.
            if (mode == ComponentRemoveMode.WithPendingEvents)
            {
                @this.RemoveChild(contentView.Content, ComponentRemoveMode.Silent);
                contentView.Dispose();
                return;
            }

            @this.RemoveChild(contentView.Content, mode);
        }

        public static void AddChild(this IContentView @this, IContentView contentView)
        {
            @this.Content.AddChild(contentView);
        }

        public static void RemoveChild(this IContentView @this, IContentView contentView,
            ComponentRemoveMode mode = ComponentRemoveMode.Normal)
        {
            @this.Content.RemoveChild(contentView, mode);
        }

        public static void UnloadContentHierarchy(this IContentView @this)
        {
            // Only a UiControl exposes the content manager to unload, so any other view throws
            // InvalidOperationException.
            if (!(@this is UiControl control))
                throw new InvalidOperationException();

            control.ContentManager.UnloadHierarchy();
        }

        /// <summary>
        /// Unloads the loaded content of a view that was never added to a parent (one created for a
        /// caller that no longer takes it); a view in the scene, or one that is not a UiControl, is
        /// left as it is.
        /// </summary>
        public static void DismissContentIfNotParented(this IContentView @this)
        {
            if (!@this.HasParent() && @this is UiControl)
                @this.UnloadContentHierarchy();
        }

        public static bool HasParent(this IContentView @this)
        {
            return @this.Content.Parent != null;
        }

        public static void RemoveFromParent(this IContentView @this, ComponentRemoveMode mode = ComponentRemoveMode.Normal)
        {
            // Throws InvalidOperationException when there is no parent or the parent is not a
            // ContainerNode. The variant below instead returns quietly for a null or parentless
            // view.
            if (!(@this.Content.Parent is ContainerNode parent))
                throw new InvalidOperationException();

            parent.RemoveChild(@this, mode);
        }

        public static void RemoveFromParentSafe(this IContentView @this, ComponentRemoveMode mode = ComponentRemoveMode.Normal)
        {
            if (@this == null)
                return;

            if (!@this.HasParent())
                return;

            (@this.Content.Parent as ContainerNode).RemoveChild(@this, mode);
        }

        public static void Scale(this IContentView contentView, Size size,
            StretchMode mode = StretchMode.FixedAllDirections)
        {
            contentView.Content.Scale(size, mode);
        }

        public static void Scale(this IContentView contentView, AbstractNode parent,
            StretchMode mode = StretchMode.FixedAllDirections,
            StretchDirection stretchDirection = StretchDirection.BothWays)
        {
            contentView.Content.Scale(parent, mode, stretchDirection);
        }

        public static void Scale(this IContentView contentView, Vector2D scale)
        {
            contentView.Content.Scale(scale);
        }

        public static BoundsLayoutElementNode AsBoundsLayoutNode(this IContentView contentView)
        {
            return (BoundsLayoutElementNode) contentView.Content;
        }

        public static T With<T>(this T instance, Action<T> action) where T : IContentView
        {
            action.Invoke(instance);
            return instance;
        }

        public static IDisposable MoveToCanvas(this IContentView view, ContainerNode canvas)
        {
            return MoveToCanvas(view.Content, canvas);
        }

        public static IDisposable MoveToCanvas(this ContainerNode node, ContainerNode canvas)
        {
            // The node must currently sit in a ContainerNode, and that parent is kept for the
            // return trip.
            var parent = (ContainerNode) node.Parent;

            var oldPosition = node.TransformModel.Position;
            var oldAlpha = node.TransformModel.ColorA;
            // Position, alpha and world position are captured before the node leaves its parent,
            // because the world position depends on the old parent's transform.
            var worldPosition = node.CalculateTransformModel().WorldTransform.Position;

            // The node stays hidden on the canvas until the returned handle is disposed, which
            // sets Visible back to true.
            node.Visible = false;
            parent.RemoveChild(node, ComponentRemoveMode.Silent);
            canvas.AddChild(node);

            // Turning the saved world position into canvas-local space keeps the node at the same
            // screen spot. Recalculating the world params applies the new position at once.
            var position = canvas.CalculateWorldToLocal(worldPosition);
            node.TransformModel.Position = position;
            node.TransformModel.CalculateWorldParams();

            return new DisposableSource(() => { ReturnToCanvas(node, oldPosition, oldAlpha, parent); });
        }

        /// <summary>
        /// Detaches the node from whatever parent it has at that moment, restores the saved local
        /// position and alpha, shows it again and adds it back to the original parent.
        /// </summary>
        private static void ReturnToCanvas(ContainerNode view, Vector2D oldPosition, byte colorA,
            ContainerNode oldParent)
        {
            ((ContainerNode) view.Parent).RemoveChild(view, ComponentRemoveMode.Silent);
            view.TransformModel.Position = oldPosition;
            view.TransformModel.ColorA = colorA;
            view.Visible = true;
            oldParent.AddChild(view);
        }
    }
}
