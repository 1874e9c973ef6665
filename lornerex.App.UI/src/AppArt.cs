using System;
using SkiaSharp;

namespace lornerex.App.UI
{
    public enum uiThemeType
    {
        Light,
        Dark
    }

    /// <summary>Accent colours of the application, taken from the default theme's accent colour.</summary>
    public static class AppColors
    {
        public static SKColor AccentNormal { get; private set; }
        public static SKColor AccentHover { get; private set; }
        public static SKColor AccentPressed { get; private set; }

        static AppColors() => Initialize();

        /// <summary>Takes the accent colours from the default theme again (after the theme changed).</summary>
        public static void Initialize()
        {
            SKColor accent = uiStyle.Default.Theme.Color_Accent;
            accent.ToHsl(out float h, out float s, out float l);
            AccentNormal = accent;
            AccentHover = SKColor.FromHsl(h, s, Math.Min(100, l + 8), accent.Alpha);
            AccentPressed = SKColor.FromHsl(h, s, Math.Max(0, l - 10), accent.Alpha);
        }
    }

    /// <summary>
    /// An image of the application: the embedded resource whose name ends with the pattern when an
    /// assembly of the application holds it, else a blank (transparent) placeholder of the given size.
    /// </summary>
    public class RES_BITMAP_Placeholder : RES_BITMAP
    {
        private readonly int width, height;

        public RES_BITMAP_Placeholder(string pattern, int width, int height) : base(RES_SOURCE.EmbeddedResource, pattern, true)
        {
            this.width = width;
            this.height = height;
        }

        protected override uiBitmapResource LoadValue()
        {
            try { return base.LoadValue(); }
            catch
            {
                using var bitmap = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Premul);
                bitmap.Erase(SKColors.Transparent);
                using var data = bitmap.Encode(SKEncodedImageFormat.Png, 100);
                return uiBitmapResource.FromData(data.ToArray());
            }
        }
    }

    /// <summary>Images of the application (the art does not ship: blank placeholders unless embedded).</summary>
    public static class AppImages
    {
        public static readonly RES_BITMAP Logo = new RES_BITMAP_Placeholder("images.app.logo.png", 512, 128);
    }

    /// <summary>Message symbols of the application (blank placeholders unless embedded).</summary>
    public static class AppIcons
    {
        public static readonly RES_BITMAP SymbolInfo = new RES_BITMAP_Placeholder("images.icons.symbol-info.png", 64, 64);
        public static readonly RES_BITMAP SymbolWarning = new RES_BITMAP_Placeholder("images.icons.symbol-warning.png", 64, 64);
        public static readonly RES_BITMAP SymbolStop = new RES_BITMAP_Placeholder("images.icons.symbol-stop.png", 64, 64);
        public static readonly RES_BITMAP SymbolCheck = new RES_BITMAP_Placeholder("images.icons.symbol-check.png", 64, 64);
    }
}
