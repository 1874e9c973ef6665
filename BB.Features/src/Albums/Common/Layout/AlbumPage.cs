/*
 * Album page ids; the values skip zero and three, so neither maps to a page.
 */
namespace BB.Features.Albums.Common.Layout
{
    public enum AlbumPage
    {
        Main = 1,
        Set = 2,
        Rules = 4,
        Crafting = 5,
        CraftingRules = 6
    }
}
