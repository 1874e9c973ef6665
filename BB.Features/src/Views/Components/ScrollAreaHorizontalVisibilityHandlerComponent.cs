/*
 * Hides the children of registered containers whose horizontal extent falls outside a scroll
 * area's viewport, after widening the viewport on each side by a fraction of its width; all other
 * children are shown. Every Scroll event re-checks all registered containers, while adding a
 * component re-checks only that component's parent. Dispose detaches both kinds of handler.
 */
using System;
using System.Collections.Generic;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Views.Components
{
    public class ScrollAreaHorizontalVisibilityHandlerComponent : IDisposable
    {
        private const float DefaultThreshold = 0.1f;
        
        private readonly ScrollAreaNode _scrollArea;
        private readonly List<ContainerNode> _containers;
        private readonly float _threshold;

        public ScrollAreaHorizontalVisibilityHandlerComponent(ScrollAreaNode scrollArea, float threshold = DefaultThreshold)
        {
            _scrollArea = scrollArea;
            _containers = new List<ContainerNode>();
            _threshold = threshold;
            _scrollArea.Scroll += OnScroll;
        }

        public void Register(ContainerNode container)
        {
            container.ComponentAdded += OnComponentAdded;
            _containers.Add(container);
            // Visibility is applied at once to every registered container, not only the new one,
            // without waiting for a scroll.
            OnScroll(Monosyne.Vector2D.Zero);
        }

        public void Dispose()
        {
            foreach (var container in _containers)
            {
                container.ComponentAdded -= OnComponentAdded;
            }

            _scrollArea.Scroll -= OnScroll;
        }

        private void OnComponentAdded(AbstractNode component)
        {
            // The added node's parent is cast to ContainerNode, so it has to be one.
            HandleChildrenVisibility((ContainerNode) component.Parent);
        }

        private void OnScroll(Monosyne.Vector2D _)
        {
            foreach (var container in _containers)
            {
                HandleChildrenVisibility(container);
            }
        }

        /// <summary>
        /// Child PositionX is compared directly with the content offset, so child positions are
        /// treated as content coordinates. With viewport 400 and threshold 0.1 the margin is 40, so
        /// at offset 200 a child ending before 160 or starting after 640 is hidden.
        /// </summary>
        private void HandleChildrenVisibility(ContainerNode node)
        {
            var scrollAreaOffset = _scrollArea.ContentOffset.X;
            var scrollAreaWidth = _scrollArea.ViewportSize.Width;
            var thresholdWidth = scrollAreaWidth * _threshold;

            foreach (var child in node.Children)
            {
                var childOffset = child.TransformModel.PositionX;
                var childWidth = child.BoundingRect.Width;

                if (childOffset + childWidth < scrollAreaOffset - thresholdWidth)
                {
                    child.Hidden = true;
                }
                else if (childOffset > scrollAreaOffset + scrollAreaWidth + thresholdWidth)
                {
                    child.Hidden = true;
                }
                else
                {
                    child.Hidden = false;
                }
            }
        }
    }
}
