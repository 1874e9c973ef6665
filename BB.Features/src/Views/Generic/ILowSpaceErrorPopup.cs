using BB.Assets;

namespace BB.Features.Views.Generic
{
    /// <summary>
    /// The popup shown when the device has no room left for a download.
    /// </summary>
    public interface ILowSpaceErrorPopup : IContentViewWithResult<ErrorPopupResult>
    {
    }
}
