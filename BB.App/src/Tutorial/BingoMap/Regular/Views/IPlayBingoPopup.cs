using BB.Assets;
using Monosyne;

namespace BB.App.Tutorial.BingoMap.Regular.Views
{
    /// <summary>
    /// Prompt with one play button; closes when it is pressed.
    /// </summary>
    public interface IPlayBingoPopup : IContentViewWithResult<Unit>
    {
    }
}
