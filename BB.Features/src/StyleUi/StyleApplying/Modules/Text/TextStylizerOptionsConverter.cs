/*
 * Converts a text DTO into StyleTextNodeOptionsModel, mapping text_color to Color and border_color
 * to OutlineColor. Newline markers in text and format are turned into real line breaks.
 */
namespace BB.Features.StyleUi.StyleApplying.Modules.Text
{
    using BB.Features.StyleUi.StyleApplying.Common.Dto;
    using BB.Features.StyleUi.StyleApplying.Common.Models;
    using BB.Features.StyleUi.StyleApplying.Infra;
    using BB.Utils;

    public class TextStylizerOptionsConverter : IStylizerOptionsConverter
    {
        public StyleNodeOptionsModelBase Convert(StyleNodeOptionsDto dto)
        {
            return new StyleTextNodeOptionsModel(
                PrepareNewLineSymbols(dto.text),
                PrepareNewLineSymbols(dto.format),
                dto.text_color,
                dto.border_color,
                dto.font_names,
                dto.layer_colors);
        }

        private static string PrepareNewLineSymbols(string str)
        {
            // Null stays null through both replacements. For example, "a[br]b" becomes "a", then
            // the newline constant, then "b".
            return str
                ?.Replace("[br]", StringConstants.NewLine)
                .Replace(@"\\r\\n", StringConstants.NewLine);
        }
    }
}
