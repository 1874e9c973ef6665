/*
 * Declares a widget that shows a PrsInfoModel, takes the previous one as well, and plays
 * cancellable state-change and sparkle animations.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.Models;

namespace BB.Features.Store.MainPopup.Views.Components
{
    public interface IPrsWidgetComponent
    {
        void Show(PrsInfoModel prsInfoModel);
        void Hide();
        Task PlayChangeStateAnimAsync(CancellationToken token);
        Task PlaySparkleAnimAsync(CancellationToken token);
        void SetPreviousPrsInfo(PrsInfoModel previousTier);
    }
}
