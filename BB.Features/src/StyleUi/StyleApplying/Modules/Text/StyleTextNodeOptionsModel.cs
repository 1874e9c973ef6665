/*
 * Text node options produced by TextStylizerOptionsConverter. Every field is optional, and
 * TextNodeStylizer skips the ones left unset.
 */
namespace BB.Features.StyleUi.StyleApplying.Modules.Text
{
    using System.Collections.Generic;

    using Common.Models;

    public class StyleTextNodeOptionsModel : StyleNodeOptionsModelBase
    {
        public readonly string Text;
        public readonly string Format;
        /// <summary>
        /// Colours are kept as integers and turned into colours by the stylizer's IColorConverter.
        /// </summary>
        public readonly int? Color;
        public readonly int? OutlineColor;
        
        public readonly string[] FontNames;
        /// <summary>
        /// Keys are sublayer indexes. When this is non-empty, these colours are applied instead of
        /// OutlineColor.
        /// </summary>
        public readonly IReadOnlyDictionary<int, int> LayerColors;

        public StyleTextNodeOptionsModel(string text, string format, int? color, int? outlineColor, string[] fontNames, 
            IReadOnlyDictionary<int, int> layerColors)
        {
            Text = text;
            Format = format;
            Color = color;
            OutlineColor = outlineColor;
            FontNames = fontNames;
            LayerColors = layerColors;
        }
    }
}
