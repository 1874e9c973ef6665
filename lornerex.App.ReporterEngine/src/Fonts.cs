using SkiaSharp;
using System;
using System.Collections.Generic;

namespace lornerex.App.ReporterEngine {
    /// <summary>
    /// Font set of a reporter: typefaces are looked up once per family and style (system fonts
    /// through fontconfig, the default typeface when the family is missing) and kept until Dispose.
    /// </summary>
    public class Fonts : IDisposable {
        private readonly object lockObj = new object();
        private readonly Dictionary<string, SKTypeface> typefaces = new Dictionary<string, SKTypeface>();
        private readonly List<SKFont> fonts = new List<SKFont>();

        /// <summary>Typeface of the family and style, created on first use.</summary>
        public SKTypeface Factory(string family, SKFontStyle style = null) {
            style ??= SKFontStyle.Normal;
            string key = family + "|" + style.Weight + "|" + style.Width + "|" + (int)style.Slant;
            lock (lockObj) {
                if (!typefaces.TryGetValue(key, out var tf)) {
                    tf = SKTypeface.FromFamilyName(family, style) ?? SKTypeface.Default;
                    typefaces[key] = tf;
                }
                return tf;
            }
        }

        /// <summary>A new font of the family, size (points) and style; owned by this set.</summary>
        public SKFont GetFont(string family, float size, SKFontStyle style = null) {
            var font = new SKFont(Factory(family, style), size) { Subpixel = true };
            lock (lockObj) fonts.Add(font);
            return font;
        }

        public void Dispose() {
            lock (lockObj) {
                foreach (var f in fonts) f.Dispose();
                fonts.Clear();
                foreach (var tf in typefaces.Values) if (tf != SKTypeface.Default) tf.Dispose();
                typefaces.Clear();
            }
        }
    }
}
