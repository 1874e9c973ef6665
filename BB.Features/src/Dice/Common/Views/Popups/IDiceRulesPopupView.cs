using BB.Assets;
using Monosyne;

namespace BB.Features.Dice.Common.Views.Popups
{
    /// <summary>
    /// The dice game's rules popup.
    /// </summary>
    internal interface IDiceRulesPopupView : IContentViewWithResult<Unit>
    {
    }
}
