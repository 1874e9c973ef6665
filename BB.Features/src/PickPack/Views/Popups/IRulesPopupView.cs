using BB.Assets;
using Monosyne;

namespace BB.Features.PickPack.Views.Popups
{
    /// <summary>
    /// Rules of the pick pack minigame.
    /// </summary>
    internal interface IRulesPopupView : IContentViewWithResult<Unit>
    {
    }
}
