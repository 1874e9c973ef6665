/*
 * Draws a collection of info entries, each through a node that the subclass builds from the entry.
 * Update only stores the frame time and custom models. Draw then walks Infos, asks PrepareNode for
 * a node, updates that node with the stored values and this node's transform, draws it, and
 * flushes the batch when the entry asks for it. Update must run before Draw so that the stored
 * time is set.
 */
using System.Collections.Generic;
using Monosyne;
using Monosyne.Graphics;
using Monosyne.Models;
using Monosyne.Scene.V3;

namespace BB.Assets.Nodes
{
    public abstract class ReferenceRenderNodeBase<TRenderNodeInfo, TNode> : AbstractNode
        where TRenderNodeInfo : RenderNodeInfo<TNode>
        where TNode : AbstractNode
    {
        private GameTime _gameTime;
        private AbstractModel[] _customModels = EmptyModelCollection;

        protected ReferenceRenderNodeBase(Game game, ICollection<TRenderNodeInfo> infos = null) : base(game)
        {
            Infos = infos ?? new List<TRenderNodeInfo>();
        }

        public ICollection<TRenderNodeInfo> Infos { get; }

        public override void Update(GameTime time, TransformModel transformModel, AbstractModel[] customModels)
        {
            _gameTime = time;
            _customModels = customModels;
            base.Update(time, transformModel, customModels);
        }

        public override void Draw(RenderContext renderContext)
        {
            DrawNode(renderContext);
        }

        public void Clear()
        {
            Infos.Clear();
        }

        /// <summary>
        /// Disposal empties Infos; the nodes the entries refer to are not disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Clear();
            base.Dispose(disposing);
        }

        protected abstract AbstractNode PrepareNode(TRenderNodeInfo info);

        /// <summary>
        /// Entries are drawn in collection order, and a flush after an entry sends everything
        /// batched so far before the next entry draws.
        /// </summary>
        private void DrawNode(RenderContext renderContext)
        {
            foreach (var info in Infos)
            {
                var itemWidget = PrepareNode(info);
                itemWidget.Update(_gameTime, TransformModel, _customModels);
                itemWidget.Draw(renderContext);

                if (info.FlushBatch)
                {
                    renderContext.BatchStateManager.Flush();
                }
            }
        }
    }

    public class RenderNodeInfo<T>
        where T : AbstractNode
    {
        public readonly T Node;
        public readonly bool FlushBatch;

        public RenderNodeInfo(T node, bool flushBatch = false)
        {
            Node = node;
            FlushBatch = flushBatch;
        }
    }
}
