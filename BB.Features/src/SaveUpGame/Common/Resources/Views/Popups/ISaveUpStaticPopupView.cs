using BB.Assets;
using Monosyne;

namespace BB.Features.SaveUpGame.Common.Resources.Views.Popups
{
    /// <summary>
    /// Save-up popup without show or hide animations, closed by its OK button.
    /// </summary>
    internal interface ISaveUpStaticPopupView : IContentViewWithResult<Unit>
    {
    }
}
