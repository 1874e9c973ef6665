/*
 * Builds collection item nodes whose content loads remotely from a path that contains the item id,
 * optionally wrapped in an outline node. WithOutline only stores a decoration closure. The next
 * Build applies that closure and then clears it. An outline therefore affects exactly one build,
 * and each outlined build needs its own WithOutline call right before it, which makes a shared
 * builder instance sensitive to call order.
 */
using System;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
namespace BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Builders
{
    internal class CollectionItemBuilder : ICollectionItemBuilder
    {
        protected readonly Game _game;
        protected readonly IRemoteResourceLoader _remoteResourceLoader;
        /// <summary>
        /// Pending outline decoration for the next Build call only. Null means the item is returned
        /// without an outline.
        /// </summary>
        private Func<AbstractNode, AbstractNode> _outlineDecorationFunc;

        public CollectionItemBuilder(Game game, IRemoteResourceLoader remoteResourceLoader)
        {
            _game = game;
            _remoteResourceLoader = remoteResourceLoader;
        }

        public ICollectionItemBuilder WithOutline(Color outlineColor, int outlineSize)
        {
            _outlineDecorationFunc = collectionItem =>
            {
                var result = new OutlineNode(_game) { OutlineColor = outlineColor, AlphaMultiplier = 8f, OutlineMultiplier = 1.1f, RenderMode = RenderTargetRendererMode.ImmediateOnce };
                // The item node is attached to the outline node, and the outline node is what
                // Build returns in its place.
                result.AddOwnership(collectionItem);
                var renderTargetSize = collectionItem.BoundingRect.Size();
                // For a 100x80 item, the midpoint is 50,40 and the render offset becomes -53,-43
                // once the extra 3 is added and the result negated.
                var originOffset = renderTargetSize.GetMidpoint();
                result.AddTarget(collectionItem, new OutlineParams
                {
                    OutlineRadius = outlineSize,
                    RenderOffset = new Vector2D(originOffset.X + 3, originOffset.Y + 3) * -1,
                    TargetSize = renderTargetSize
                });
                // Places the origin at the centre of the render target, so transforms on the
                // outline node act around the item's centre.
                result.TransformModel.Origin = new Vector2D(renderTargetSize.GetMidpoint());
                return result;
            };
            // Returns the builder for chaining, as in WithOutline(...).Build(...).
            return this;
        }

        public AbstractNode Build(int itemId, Size size)
        {
            var collectionItem = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader, true)
            {
                BoundingRect = new Rectangle(size),
                Path = $"dynamic/features/collections/{itemId}/collection.object"
            };
            AbstractNode result = collectionItem;
            if (_outlineDecorationFunc != null)
            {
                result = _outlineDecorationFunc(result);
                // Clearing after use stops a later Build without WithOutline from reusing this
                // outline.
                _outlineDecorationFunc = null;
            }
            return result;
        }
    }
}
