/*
 * Banner styles with implicit values: Empty is zero, Regular is one and Special is two.
 */
namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    public enum BannerViewType
    {
        Empty,
        Regular,
        Special,
    }
}
