using BB.Assets;
using Monosyne;

namespace BB.Features.Craft.MiniGame.Popups.Views
{
    /// <summary>
    /// The Craft game's rules popup.
    /// </summary>
    internal interface ICraftRulesPopupView : IContentViewWithResult<Unit>
    {
    }
}
