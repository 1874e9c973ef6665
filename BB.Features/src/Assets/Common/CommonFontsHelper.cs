/*
 * Maps a font key string to the FontName enum, falling back to FontName.Undefined for an unknown
 * key.
 */
using System.Collections.Generic;

namespace BB.Features.Assets.Common
{
    public static class CommonFontsHelper
    {
        /// <summary>
        /// Null and whitespace input is rejected before TryGetValue, which would throw on a null
        /// key. The lookup is case-sensitive, so "ARIAL" gives Arial while "arial" gives Undefined.
        /// </summary>
        public static FontName GetFontName(string name) => string.IsNullOrWhiteSpace(name) || !FontNames.TryGetValue(name, out var fontKey)
            ? FontName.Undefined
            : fontKey;

        private static readonly Dictionary<string, FontName> FontNames = new Dictionary<string, FontName>
        {
            { "LITHOS_PRO_BLACK", FontName.LithosProBlack },
            { "MEMPHIS_BOLD", FontName.MemphisBold },
            { "AVENIR_BLACK", FontName.AvenirBlack },
            { "ARIAL", FontName.Arial },
            { "HELVETICA", FontName.Helvetica },
            { "HELVETICA_BLACK", FontName.HelveticaBlack },
            { "HELVETICA_MEDIUM", FontName.HelveticaMedium },
            { "HELVETICA_HEAVY", FontName.HelveticaHeavy },
            { "IMPACT", FontName.Impact },
            { "LOBSTER", FontName.Lobster }
        };
    }
}
