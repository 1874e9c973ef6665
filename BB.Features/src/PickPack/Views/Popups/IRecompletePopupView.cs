using BB.Assets;
using Monosyne;

namespace BB.Features.PickPack.Views.Popups
{
    /// <summary>
    /// Popup shown when the album is completed again.
    /// </summary>
    internal interface IRecompletePopupView : IContentViewWithResult<Unit>
    {
    }
}
