namespace BB.Features.HiddenObjects.Minigame.Saga.Views
{
    using BB.Assets;
    using Monosyne;

    /// <summary>
    /// Easter egg popup of the saga; it closes itself when its animation asks to hide.
    /// </summary>
    internal interface IHiddenObjectsSagaEasterEggPopupView : IContentViewWithResult<Unit>
    {
    }
}
