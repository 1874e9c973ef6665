/*
 * Lays out collection item nodes in a horizontal row centred in a container, with gaps of 0.3 item
 * widths. The spacing shrinks when the row would exceed the container width. InsertItem places
 * every item at once, while InsertAndAnimateItemAsync slides existing items over 250 ms to their
 * new slots and puts the new item in the last slot. Every slot uses the width of the item being
 * inserted. ClearItems removes and disposes the tracked items.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.Common
{
    internal class CollectionItemsStack
    {
        private const int ShiftDuration = 250;
        private const float Interval = 0.3f;

        private readonly ContainerNode _container;
        private readonly List<AbstractNode> _items;
        private readonly Size _containerSize;
        
        public CollectionItemsStack(ContainerNode container)
        {
            _container = container;
            _items = new List<AbstractNode>();
            // The container size is captured once here, so later resizing of the container is not
            // reflected in positions.
            _containerSize = container.BoundingRect.Size();
        }

        public void ClearItems()
        {
            foreach (var item in _items)
            {
                _container.RemoveChild(item, ComponentRemoveMode.ImmediateCallDispose);
            }
            _items.Clear();
        }
        
        public void InsertItem(AbstractNode itemNode)
        {
            // Positions are computed before the item is added, because CalculatePositions counts
            // the existing items plus one.
            var positions = CalculatePositions(itemNode);
            _container.AddChild(itemNode);
            _items.Add(itemNode);

            for(var i = 0; i < _items.Count; i++)
            {
                _items[i].TransformModel.Position = positions[i];
            }
        }

        public async Task InsertAndAnimateItemAsync(AbstractNode itemNode, CancellationToken token)
        {
            var positions = CalculatePositions(itemNode);
            
            _container.AddChild(itemNode);
            // The new item is placed in the last slot immediately and is not animated.
            itemNode.TransformModel.Position = positions[positions.Length - 1];

            if (_items.Count > 0)
            {
                var pulse = _container.GetFramePulse();

                var animators = new Animator[_items.Count];
                var tasks = new Task[_items.Count];
                for (var i = 0; i < _items.Count; i++)
                {
                    var item = _items[i];
                    var animator = new Animator(pulse);
                    animator.LinearInterpolation(ShiftDuration, item.TransformModel.Position.X, positions[i].X, x =>
                    {
                        // Only X is interpolated, and Y is set to 0 on every step.
                        item.TransformModel.Position = new Vector2D(x, 0);
                    });

                    tasks[i] = animator.AnimateAsync();
                    animators[i] = animator;
                }

                await Task.WhenAll(tasks);

                foreach (var animator in animators)
                {
                    animator.Dispose();
                }
            }

            // If cancellation was requested, the new node stays in the container but is not
            // tracked, so ClearItems will not remove it.
            if (!token.IsCancellationRequested)
            {
                _items.Add(itemNode);
            }
        }

        private Vector2D[] CalculatePositions(AbstractNode newItem)
        {
            var itemCount = _items.Count + 1;
            var positions = new Vector2D[itemCount];
            // Example: width 100, three items and a container 1000 wide give a row of 300 + 60 =
            // 360, a step of 120 and an offset of -320. The positions are 330, 450 and 570, which
            // centres the row at 500.
            var stackWidth = newItem.BoundingRect.Width * itemCount + newItem.BoundingRect.Width * (itemCount - 1) * Interval;
            if (stackWidth > _containerSize.Width)
            {
                // A wider row is clamped to the container width. This makes the offset 0 and
                // shrinks the step, so items may overlap.
                stackWidth = _containerSize.Width;
            }

            var step = stackWidth / itemCount;
            var offsetXDelta = (stackWidth - _containerSize.Width) / 2;
            for (var i = 0; i < itemCount; i++)
            {
                positions[i] = new Vector2D(i * step + (step - newItem.BoundingRect.Width) / 2 - offsetXDelta, 0);

            }

            return positions;
        }
    }
}
