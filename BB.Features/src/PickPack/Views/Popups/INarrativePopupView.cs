using BB.Assets;
using Monosyne;

namespace BB.Features.PickPack.Views.Popups
{
    /// <summary>
    /// Story popup of the pick pack minigame.
    /// </summary>
    internal interface INarrativePopupView : IContentViewWithResult<Unit>
    {
    }
}
