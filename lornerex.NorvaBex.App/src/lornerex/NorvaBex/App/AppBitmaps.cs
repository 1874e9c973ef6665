using lornerex.App.UI;

namespace lornerex.NorvaBex.App
{
    /// <summary>The application's tool bar pictures (the art does not ship: blank placeholders unless embedded).</summary>
    internal static class AppBitmaps
    {
        public static readonly RES_BITMAP Delete = new RES_BITMAP_Placeholder("AppBitmaps.Delete.png", 24, 24);
    }
}
