using BB.Assets;
using Monosyne;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    /// <summary>
    /// The shuffle rules popup; it closes when its button is pressed.
    /// </summary>
    internal interface IShuffleRulesPopup : IContentViewWithResult<Unit>
    {
    }
}
