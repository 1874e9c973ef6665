/*
 * Scrolls a row of background tiles with the map and recycles them so the row appears endless. The
 * constructor lays the matching child nodes side by side. UpdateOffset shifts the whole container,
 * then moves tiles that have left the screen to the opposite end. _index marks the tile at the
 * left end of the ring, while _nodes keeps a fixed order, so wrapping changes only positions and
 * _index.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.World.Islands.Views
{
    internal sealed class IslandBackgroundCarouselComponent
    {
        private readonly ContainerNode _content;
        private readonly ScreenManager _screenManager;
        private readonly AbstractNode[] _nodes;

        private int _index;

        public IslandBackgroundCarouselComponent(ContainerNode content, ScreenManager screenManager, string nodeIdRegex)
        {
            _content = content;
            _screenManager = screenManager;
            // ToArray runs the lazy layout in Enumerate once, here. Tiles are sorted by Id as
            // strings, so clouds_10 sorts before clouds_2.
            _nodes = Enumerate(_content, nodeIdRegex).ToArray();
        }

        public void UpdateOffset(float offsetDelta)
        {
            _content.TransformModel.PositionX += offsetDelta;

            // A negative delta moves the content left, so tiles can fall off the left edge; a
            // positive delta can push tiles past the right edge; zero changes nothing.
            if (offsetDelta < 0f)
            {
                HandleNegativeOffset();
            }
            else if (offsetDelta > 0f)
            {
                HandlePositiveOffset();
            }
        }

        private static IEnumerable<AbstractNode> Enumerate(ContainerNode container, string nodeIdRegex)
        {
            var offset = 0f;
            foreach (var child in container
                .FindByIdPattern<ContainerNode>(nodeIdRegex)
                .OrderBy(c => c.Id))
            {
                child.TransformModel.PositionX = offset;
                offset += child.BoundingRect.Width;
                yield return child;
            }
        }

        /// <summary>
        /// Wraps each tile whose right edge is left of 0 to just after the current last tile and
        /// advances _index. E.g. three 500-wide tiles at 0, 500 and 1000, with the container at
        /// -600: tile 0 ends at -100, moves to 1500, and _index becomes 1. Tile 1 ends at 400, so
        /// the loop stops. The modulo needs at least one tile.
        /// </summary>
        private void HandleNegativeOffset()
        {
            var node = _nodes[_index];
            while (CalculatePositionX(node) + node.BoundingRect.Width < 0f)
            {
                var lastElementIndex = (_index + _nodes.Length - 1) % _nodes.Length;
                AbstractNode lastNode = _nodes[lastElementIndex];
                node.TransformModel.PositionX = lastNode.TransformModel.PositionX + lastNode.BoundingRect.Width;
                _index = (_index + 1) % _nodes.Length;
                node = _nodes[_index];
            }
        }

        /// <summary>
        /// Mirrors the negative case: while the last tile starts beyond the projection width, it
        /// moves to just before the first tile and becomes the new first, so _index steps backwards
        /// around the ring.
        /// </summary>
        private void HandlePositiveOffset()
        {
            var lastElementIndex = (_index + _nodes.Length - 1) % _nodes.Length;
            AbstractNode node = _nodes[lastElementIndex];

            while (CalculatePositionX(node) > _screenManager.Projection.Width)
            {
                AbstractNode currentNode = _nodes[_index];
                node.TransformModel.PositionX = currentNode.TransformModel.PositionX - node.BoundingRect.Width;
                _index = lastElementIndex;
                lastElementIndex = (_index + _nodes.Length - 1) % _nodes.Length;
                node = _nodes[lastElementIndex];
            }
        }

        /// <summary>
        /// The node's x relative to the content plus the content's own shift; this is the value
        /// compared with 0 and with the projection width.
        /// </summary>
        private float CalculatePositionX(AbstractNode node)
        {
            return node.CalculateRelativePosition(_content).X + _content.TransformModel.PositionX;
        }
    }
}
