using BB.Assets;

namespace BB.App.Tutorial.BingoMap.Regular.Views
{
    /// <summary>
    /// Asks whether to skip the tutorial; the result is the answer.
    /// </summary>
    public interface ISkipTutorialPopup : IContentViewWithResult<bool>
    {
    }
}
