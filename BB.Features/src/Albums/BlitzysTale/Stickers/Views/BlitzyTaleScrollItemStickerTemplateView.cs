/*
 * Sticker scroll item that takes eight layer nodes out of their place in the template hierarchy
 * and exposes them as separate views. Each layer gets a fixed draw order, from glow at 0 up to
 * rarity at 7, and the root is set to draw at 8 above them. Sizing is applied to Content and then
 * copied onto each detached layer. Disposal disposes the handles returned when the layers were
 * detached, then runs the base disposal.
 */
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;

namespace BB.Features.Albums.BlitzysTale.Stickers.Views
{
    internal class BlitzyTaleScrollItemStickerTemplateView : BlitzysTaleStickerTemplateViewBase
    {
        private const int LayersCount = 7;
        private readonly List<AbstractNode> _layers;
        private readonly List<IDisposable> _removeFromParentDisposables;

        public BlitzyTaleScrollItemStickerTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IStickerViewFactory stickerViewFactory) : base(rootNode, contentManager, stickerViewFactory)
        {
            // The list order matches the draw orders given below, from Glow at 0 to Rarity at 7.
            _layers = new List<AbstractNode>(LayersCount) {Glow, BgsGlow, Bgs, Disabled, Shadow, Tradable, Sticker, Rarity};
            _removeFromParentDisposables = new List<IDisposable>(LayersCount)
            {
                GetLayer(Glow, 0),
                GetLayer(BgsGlow, 1),
                GetLayer(Bgs, 2),
                GetLayer(Disabled, 3),
                GetLayer(Shadow, 4),
                GetLayer(Tradable, 5),
                GetLayer(Sticker, 6),
                GetLayer(Rarity, 7)
            };
            ((GameComponent) _rootNode).DrawOrder = 8;
            // Views lists the eight layers and then the root, so callers receive every separately
            // drawn node.
            Views = new List<AbstractNode>(_layers) {_rootNode};
        }

        /// <summary>
        /// Content is scaled isotropically to fit size. Its resulting scale is then copied to each
        /// layer, since the layers were removed from their parent and are scaled one by one.
        /// </summary>
        public override IStickerTemplateView WithSize(Size size)
        {
            Content.Scale(size, StretchMode.Iso);
            foreach (var node in _layers)
            {
                node.TransformModel.Scale = Content.TransformModel.Scale;
            }
            return this;
        }

        /// <summary>
        /// The detach handles are disposed before the base class disposes the rest of the template.
        /// </summary>
        protected override void OnDispose()
        {
            foreach (var disposable in _removeFromParentDisposables)
            {
                disposable.Dispose();
            }

            base.OnDispose();
        }
        
        /// <summary>
        /// Detaches the node while keeping its position, assigns the draw order, and returns the
        /// handle from the detach so it can be disposed later.
        /// </summary>
        private static IDisposable GetLayer(AbstractNode node, int drawOrder)
        {
            var disposable = node.RemoveFromParentSavingPosition();
            node.DrawOrder = drawOrder;

            return disposable;
        }
    }
}
