using BB.Assets;

namespace BB.Features.Joker.Views.Popups
{
    /// <summary>
    /// Asks the player to confirm exchanging the joker.
    /// </summary>
    internal interface IJokerConfirmationPopup : IContentViewWithResult<bool>
    {
    }
}
