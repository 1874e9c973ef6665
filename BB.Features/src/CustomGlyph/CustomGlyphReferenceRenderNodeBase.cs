/*
 * Draws content views in place of tagged keywords in another node's text. OnInitialize records the
 * reference renderer's glyph map and text processor. Update then wraps that map in a
 * CustomGlyphMap and installs a processor that swaps each supported tag for a private symbol from
 * GlyphMapSymbolsMapper. A text change marks the node dirty, and the next Draw rebuilds Infos from
 * the subclass's ProcessCustomGlyphs, which matches laid-out glyph ids back to models.
 * OnDeinitialize restores the renderer; Update relies on the mapper that OnInitialize creates.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Assets.Nodes;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Graphics;
using Monosyne.Models;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.CustomGlyph
{
    public abstract class CustomGlyphReferenceRenderNodeBase : ReferenceRenderNodeBase<CustomGlyphRenderNodeInfo, AbstractNode>
    {
        private readonly AbstractTextRendererNode _referenceNode;
        private readonly ICustomGlyphViewProvider _glyphViewProvider;
        private readonly CustomGlyphEnumerator _glyphEnumerator;

        /// <summary>
        /// The renderer's own glyph map and text processor, chained while this node is active and
        /// handed back in OnDeinitialize.
        /// </summary>
        private Monosyne.Glyph.AbstractGlyphMap _referenceGlyphMap;
        private Func<string, string> _referenceVisualTextProcessor;
        private CustomGlyphMap _customGlyphMap;
        /// <summary>
        /// Set by OnVisualTextChanged and cleared by Draw once Infos is rebuilt.
        /// </summary>
        private bool _dirty;

        protected abstract IEnumerable<CustomGlyphRenderNodeInfo> ProcessCustomGlyphs();

        protected CustomGlyphReferenceRenderNodeBase(
            AbstractTextRendererNode referenceNode,
            ICustomGlyphViewProvider glyphViewProvider)
            : base(referenceNode.Game, null)
        {
            _referenceNode = referenceNode;
            _glyphViewProvider = glyphViewProvider;
            _glyphEnumerator = new CustomGlyphEnumerator();

            BoundingRect = referenceNode.BoundingRect;
            TransformModel.Position = referenceNode.TransformModel.Position;
            TransformModel.Origin = referenceNode.TransformModel.Origin;
        }

        protected IGlyphMapSymbolsMapper GlyphMapSymbolsMapper { get; private set; }
        protected ITextRenderer Renderer => _referenceNode.TextRenderer;

        public override void Update(Monosyne.GameTime time, TransformModel transformModel, AbstractModel[] customModels)
        {
            // True on the first Update, while the wrapper is still null, and whenever something
            // outside replaces the renderer's map. The old wrapper is disposed, and the newly
            // found map becomes the one restored on deinitialize.
            if (Renderer.GlyphMap != _customGlyphMap)
            {
                _referenceGlyphMap = Renderer.GlyphMap;
                _customGlyphMap.DisposeIfNotNull();
                _customGlyphMap = new CustomGlyphMap(Renderer.GlyphMap, GlyphMapSymbolsMapper);
                Renderer.GlyphMap = _customGlyphMap;
            }

            // Same pattern for the text processor: the current one is saved for chaining before
            // this node's processor is installed.
            if (Renderer.VisualTextProcessor != CustomGlyphsVisualTextProcessor)
            {
                _referenceVisualTextProcessor = Renderer.VisualTextProcessor;
                Renderer.VisualTextProcessor = CustomGlyphsVisualTextProcessor;
            }

            base.Update(time, transformModel, customModels);
        }

        public override void Draw(RenderContext renderContext)
        {
            // Glyph views are created here, because ProcessCustomGlyphs is lazy and only runs
            // while Infos is refilled.
            if (_dirty)
            {
                Infos.Clear();

                foreach (CustomGlyphRenderNodeInfo info in ProcessCustomGlyphs())
                    Infos.Add(info);

                _dirty = false;
            }

            base.Draw(renderContext);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            GlyphMapSymbolsMapper = new GlyphMapSymbolsMapper();
            _referenceGlyphMap = Renderer.GlyphMap;
            _referenceVisualTextProcessor = Renderer.VisualTextProcessor;
            Renderer.VisualTextChanged += OnVisualTextChanged;
        }

        /// <summary>
        /// Unsubscribes first so no later text change marks the node dirty, then disposes the
        /// wrapper and returns the original map and processor to the renderer.
        /// </summary>
        protected override void OnDeinitialize()
        {
            Renderer.VisualTextChanged -= OnVisualTextChanged;
            _customGlyphMap.DisposeIfNotNull();
            _customGlyphMap = null;
            GlyphMapSymbolsMapper = null;
            Renderer.GlyphMap = _referenceGlyphMap;
            Renderer.VisualTextProcessor = _referenceVisualTextProcessor;
            _referenceVisualTextProcessor = null;
            _referenceGlyphMap = null;

            base.OnDeinitialize();
        }

        /// <summary>
        /// Writes the position and scale computed in GetCustomGlyphRenderInfo into the content
        /// node's own transform.
        /// </summary>
        protected override AbstractNode PrepareNode(CustomGlyphRenderNodeInfo info)
        {
            TransformModel transformModel = info.Node.TransformModel;
            transformModel.Position = info.Position;
            transformModel.Scale = info.Scale;

            return info.Node;
        }

        private void OnVisualTextChanged(string text)
        {
            _dirty = true;
        }

        /// <summary>
        /// The previous processor runs first. Each tag the enumerator finds for a supported keyword
        /// is then replaced, all occurrences at once, by its mapped symbol. Equal models share one
        /// symbol, so two identical tags both become 0xD800 when that model is the first one
        /// mapped.
        /// </summary>
        private string CustomGlyphsVisualTextProcessor(string text)
        {
            if (_referenceVisualTextProcessor != null)
                text = _referenceVisualTextProcessor(text);

            foreach (Tuple<CustomGlyphModel, string> tuple in _glyphEnumerator.Enumerate(text, _glyphViewProvider.IsKeywordSupported))
            {
                CustomGlyphModel glyphModel = tuple.Item1;
                string tagString = tuple.Item2;

                char mapSymbol = GlyphMapSymbolsMapper.GetSymbol(glyphModel);

                text = text.Replace(tagString, mapSymbol.ToString());
            }

            return text;
        }

        /// <summary>
        /// Lazy: yields one info for each glyph whose id maps to a CustomGlyphModel, and
        /// renderGlyphLine needs an entry for every index below glyphCount. Each match gets a fresh
        /// view, which is registered through AddOwnership and placed at its quad's X1, Y1 corner.
        /// </summary>
        protected IEnumerable<CustomGlyphRenderNodeInfo> GetCustomGlyphRenderInfo(
            Monosyne.Glyph.Glyph[] glyphs,
            int glyphLineCount,
            RenderQuad[] renderGlyphLine)
        {
            int glyphCount = Math.Min(glyphs.Length, glyphLineCount);
            for (int glyphIndex = 0; glyphIndex < glyphCount; glyphIndex++)
            {
                Monosyne.Glyph.Glyph glyph = glyphs[glyphIndex];
                if (glyph == null) continue;

                // Ids below the mapper's offset are ordinary characters and are rejected before
                // any dictionary lookup.
                if (!GlyphMapSymbolsMapper.TryGetModel((char) glyph.Id, out GlyphModelBase model)) continue;
                if (!(model is CustomGlyphModel customGlyphModel)) continue;

                RenderQuad renderQuad = renderGlyphLine[glyphIndex];

                var glyphRenderSize = new Monosyne.Size(glyph.Width, glyph.Height);
                Vector2D scale = Vector2D.One;

                IContentView contentView = _glyphViewProvider.Create(customGlyphModel);
                // An unsized view takes the glyph's size at scale one. A sized view keeps its size
                // and gets the scale that Stretch.CalculateScale returns for Uniform and UpOnly
                // between the glyph and content sizes.
                if (contentView.Content.BoundingRect.IsEmpty())
                {
                    contentView.Content.BoundingRect = new Rectangle(glyphRenderSize);
                }
                else
                {
                    Monosyne.Renderers.StretchMode stretchMode = StretchMode.Uniform;
                    var stretchDirection = StretchDirection.UpOnly;
                    var sourceSize = new SizeF(glyphRenderSize);
                    var destinationSize = new SizeF(contentView.Content.BoundingRect.Size());
                    scale = Stretch.CalculateScale(stretchMode, stretchDirection, ref sourceSize, ref destinationSize);
                }

                AddOwnership(contentView);

                yield return new CustomGlyphRenderNodeInfo(contentView.Content, new Vector2D(
                    renderQuad.X1,
                    renderQuad.Y1), scale);
            }
        }
    }
}
