/*
 * Applies text options to a text renderer node in a fixed order: colour, text, format, font, then
 * either per-sublayer colours or the older outline colour. Each step runs only when its option is
 * set. A failed font change records an error without stopping the later steps.
 */
namespace BB.Features.StyleUi.StyleApplying.Modules.Text
{
    using System.Linq;

    using BB.Features.StyleUi.Common.ErrorReporter;

    using Common;

    using MonosyneExt;

    using Monosyne;
    using Monosyne.Models;
    using Monosyne.Scene.V3;

    using BB.Utils;
    using AbstractTextRendererNodeExtensions = MonosyneExt.AbstractTextRendererNodeExtensions;
    using SubLayersModelExtensions = MonosyneExt.SubLayersModelExtensions;

    internal class TextNodeStylizer : Infra.StylizerBase<AbstractTextRendererNode, StyleTextNodeOptionsModel>
    {
        private readonly IColorConverter _colorConverter;

        public TextNodeStylizer(IColorConverter colorConverter)
        {
            _colorConverter = colorConverter;
        }

        protected override void Stylize(AbstractTextRendererNode node, StyleTextNodeOptionsModel options, IStylizerExecutionContext context)
        {
            if (options.Color.HasValue)
            {
                node.TransformModel.Color = _colorConverter.ToColor(options.Color.Value);
            }

            // A null text is skipped, but an empty string is still passed to SetText.
            if (options.Text != null)
            {
                node.SetText(options.Text);
            }

            // Unlike Text, an empty Format is treated the same as a missing one.
            if (!string.IsNullOrEmpty(options.Format))
            {
                node.TextRenderer.Format = options.Format;
            }

            // Only the first font name is tried; later entries are never used as fallbacks.
            var fontName = options.FontNames?.FirstOrDefault();
            if (!fontName.IsNullOrEmpty() 
                && !node.TryChangeFont(fontName))
            {
                context.AddError(StyleUiErrorReason.InvalidOptions,
                    $"Style Ui cannot change font for node type {node.GetType()}");
            }

            // Layer colours take precedence: if any are given, OutlineColor is not applied and no
            // obsolete warning is raised. For example, LayerColors {0: a, 2: b} sets sublayers 0
            // and 2 and leaves the rest as they are.
            if (!options.LayerColors.IsNullOrEmpty())
            {
                foreach (var layer in options.LayerColors)
                {
                    var color = _colorConverter.ToColor(layer.Value);
                    node.SetSubLayerColor(layer.Key, color);
                }
            }
            else
            {
                this.SetupOutlineColor(node, options, context);
            }
        }

        private void SetupOutlineColor(
            AbstractTextRendererNode node, StyleTextNodeOptionsModel options, IStylizerExecutionContext context)
        {
            // The warning is recorded even when the node is neither layered type and so receives
            // no colour.
            if (options.OutlineColor.HasValue)
            {
                context.AddWarning(
                    StyleUiErrorReason.ObsoleteOption,
                    $"Obsolete field OutlineColor is used in TextNodeStylizer of node (id={node.Id})");
                var color = _colorConverter.ToColor(options.OutlineColor.Value);
                switch (node)
                {
                    case LayeredTextRendererNode textRenderer:
                        SetOutlineColor(textRenderer.SubLayersModel, color);
                        break;

                    case LayeredTextBlockRendererNode textBlockRendererNode:
                        SetOutlineColor(textBlockRendererNode.SubLayersModel, color);
                        break;
                }
            }

            void SetOutlineColor(SubLayersModel model, Color color)
            {
                // Every active sublayer gets the same colour. With ActiveLayersCount 3, indexes 0,
                // 1 and 2 are set.
                for (var i = 0; i < model.ActiveLayersCount; i++)
                {
                    model.SetSubLayerColor(i, color);
                }
            }
        }
    }
}
