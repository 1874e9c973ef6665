using lornerex.App.UI;

namespace welmerio.Resources
{
    // Images of the demo table (the art does not ship: blank placeholders unless embedded).
    internal static class Images
    {
        internal static class Gray
        {
            public static readonly RES_BITMAP Iphone32 = new RES_BITMAP_Placeholder("images.gray.iphone32.png", 32, 32);
            public static readonly RES_BITMAP Android32 = new RES_BITMAP_Placeholder("images.gray.android32.png", 32, 32);
        }
    }
}
