using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Pantry
{
    /// <summary>
    /// The pantry page; its controllers are attached to its content.
    /// </summary>
    internal interface IChefPantryPage : IChefPage
    {
    }
}
