using BB.Assets;

namespace BB.Features.Inventory.CityTitle.Views
{
    /// <summary>
    /// The view of a city's title art, loaded by path (map milestone and locked-tab tooltips).
    /// </summary>
    public interface ICityTitleView : IContentView
    {
    }
}
