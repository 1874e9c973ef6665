namespace BB.Features.Blast.Common.Minigame.Popups.Views.Common
{
    /// <summary>
    /// Popup offering to continue playing after a win.
    /// </summary>
    internal interface IBlastContinuePlayPopupView : IBlastHidablePopupView
    {
    }
}
