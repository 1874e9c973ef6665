namespace BB.Features.HiddenObjects.Minigame.Saga.Views
{
    using BB.Assets;
    using BB.Features.Utils.Showing.Views;
    using Monosyne;

    /// <summary>
    /// Popup shown when the saga is complete; it plays its hide animation before closing.
    /// </summary>
    internal interface IHiddenObjectsSagaCompletePopupView : IContentViewWithResult<Unit>, IHidablePopup
    {
    }
}
