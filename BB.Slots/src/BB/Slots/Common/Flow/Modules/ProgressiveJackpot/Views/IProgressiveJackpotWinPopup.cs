/*
 * A cancellable popup, set up with a win amount and a share flag, whose result is either close or
 * close with share.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;

namespace BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Views
{
    public interface IProgressiveJackpotWinPopup : IContentViewWithResult<ProgressiveJackpotWinPopupResultType>,
        IDisposableOwner, ICancallable
    {
        void WithParams(long amount, bool share);
    }

    public enum ProgressiveJackpotWinPopupResultType
    {
        Close,
        CloseWithShare,
        /// <summary>
        /// Share and Cancel are aliases: Share equals CloseWithShare (1) and Cancel equals Close
        /// (0), so comparisons cannot tell them apart.
        /// </summary>
        Share = CloseWithShare,
        Cancel = Close
    }
}
