using BB.Assets;

namespace BB.Features.Inventory.CityTitle.Views
{
    /// <summary>
    /// The city title loaded into a remote resource node (CityTitleView).
    /// </summary>
    public interface ICityTitleView : IContentView
    {
    }
}
