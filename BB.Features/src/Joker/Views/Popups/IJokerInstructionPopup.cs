using BB.Assets;

namespace BB.Features.Joker.Views.Popups
{
    /// <summary>
    /// Explains the joker to the player.
    /// </summary>
    internal interface IJokerInstructionPopup : IContentViewWithResult<bool>
    {
    }
}
