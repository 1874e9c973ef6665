namespace BB.Features.HiddenObjects.Minigame.Saga.Views
{
    using BB.Assets;
    using Monosyne;

    /// <summary>
    /// Rules of the hidden objects saga, closed by its play button.
    /// </summary>
    internal interface IHiddenObjectsRulesPopupView : IContentViewWithResult<Unit>
    {
    }
}
