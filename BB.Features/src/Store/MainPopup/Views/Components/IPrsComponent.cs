/*
 * Declares a disposable component that shows a PrsInfoModel, StatusBoostModel and
 * TabPrsIndicatorModel together, either plainly or animated, and raises StatusBoostExpired when
 * the boost ends.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.Models;

namespace BB.Features.Store.MainPopup.Views.Components
{
    public interface IPrsComponent : IDisposable
    {
        event Action StatusBoostExpired;

        void Hide();

        void Show(PrsInfoModel prsInfoModel, StatusBoostModel statusBoostModel, TabPrsIndicatorModel tabPrsIndicatorModel);

        /// <summary>
        /// Animated form of Show with the same three models; the token lets the caller request
        /// cancellation.
        /// </summary>
        Task ShowAnimatedAsync(PrsInfoModel prsInfoModel, StatusBoostModel statusBoostModel,
            TabPrsIndicatorModel tabPrsIndicatorModel, CancellationToken token);

        Task PlayStatusBoostAnimationAsync(StatusBoostModel statusBoostModel, CancellationToken token);
    }
}
