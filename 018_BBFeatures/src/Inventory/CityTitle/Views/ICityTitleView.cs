using BB.Assets;

namespace BB.Features.Inventory.CityTitle.Views
{
    /// <summary>
    /// The city's title art, placed into headers and popups.
    /// </summary>
    public interface ICityTitleView : IContentView
    {
    }
}
