namespace BB.Features.HiddenObjects.Minigame.Saga.Views
{
    using BB.Assets;
    using Monosyne;

    /// <summary>
    /// Popup suggesting to turn the sound on; the result is true when the player chose to.
    /// </summary>
    internal interface IHiddenObjectsBetterWithSoundsPopupView : IContentViewWithResult<bool>
    {
    }
}
