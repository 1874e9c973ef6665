using BB.Assets;
using Monosyne;

namespace BB.Features.Chef.Popup.Garden.UnavailablePopup
{
    /// <summary>
    /// Tells that the garden is not available yet.
    /// </summary>
    internal interface IChefGardenUnavailablePopup : IContentViewWithResult<Unit>
    {
    }
}
