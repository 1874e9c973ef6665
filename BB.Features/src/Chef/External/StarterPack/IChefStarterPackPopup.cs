using BB.Assets;

namespace BB.Features.Chef.External.StarterPack
{
    /// <summary>
    /// Offers the chef's starter pack; its result is the player's choice.
    /// </summary>
    internal interface IChefStarterPackPopup : IContentViewWithResult<ChefStarterPackPopupResult>
    {
    }
}
