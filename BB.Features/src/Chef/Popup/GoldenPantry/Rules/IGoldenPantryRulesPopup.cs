using BB.Assets;
using Monosyne;

namespace BB.Features.Chef.Popup.GoldenPantry.Rules
{
    /// <summary>
    /// The golden pantry's rules.
    /// </summary>
    internal interface IGoldenPantryRulesPopup : IContentViewWithResult<Unit>
    {
    }
}
