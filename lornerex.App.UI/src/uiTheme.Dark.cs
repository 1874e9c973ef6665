using System.Collections.Generic;
using SkiaSharp;

namespace lornerex.App.UI
{
    // The dark theme (uiThemeType.Dark) and the themes by type (bbUI.ThemeProperties).
    public partial class uiTheme
    {
        /// <summary>
        /// The flat look on a dark ground: light text on dark backgrounds, cards, inputs and dialogs.
        /// </summary>
        public static uiTheme Dark()
        {
            uiTheme t = Flat();
            t.Color_Background = new SKColor(32, 32, 32);
            t.Color_BackgroundSecondary = new SKColor(45, 45, 45);
            t.Color_Foreground = new SKColor(230, 230, 230);
            t.Color_Cursor = SKColors.White;
            t.Color_CardBackground = new SKColor(45, 45, 45);
            t.Color_CardHeader = new SKColor(55, 55, 55);
            t.Color_CardHeaderFore = t.Color_CardHeaderHoverFore = t.Color_CardHeaderPressedFore = t.Color_Foreground;
            t.Color_ControlBackground = t.Color_TextInputBackground = new SKColor(50, 50, 50);
            t.Color_DialogBackground = new SKColor(40, 40, 40);
            return t;
        }
    }

    public static class bbUIThemes
    {
        static readonly Dictionary<uiThemeType, uiTheme> themes = new()
        {
            [uiThemeType.Light] = uiTheme.Flat(),
            [uiThemeType.Dark] = uiTheme.Dark(),
        };

        extension(lornerex.App.bbUI)
        {
            /// <summary>The theme of each theme type.</summary>
            public static IReadOnlyDictionary<uiThemeType, uiTheme> ThemeProperties => themes;
        }
    }
}
