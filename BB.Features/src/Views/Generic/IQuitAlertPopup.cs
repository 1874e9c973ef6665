using Monosyne;
using Monosyne.Scene.V3.Behaviours;

using BB.Assets;

namespace BB.Features.Views.Generic
{
    public interface IQuitAlertPopup : IContentViewWithResult<QuitAlertResult>
    {
        string Message { get; set; }
    }

    public enum QuitAlertResult
    {
        Quit,
        Resume,
        // The bingo game (BB.App Games/) reads the confirmation so.
        YesTapped = Quit
    }
}
