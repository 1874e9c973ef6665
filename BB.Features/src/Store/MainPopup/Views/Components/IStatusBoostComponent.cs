/*
 * Declares a disposable component that shows a StatusBoostModel, plays cancellable blink
 * animations and raises Expired so listeners can react to the boost ending.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.Models;

namespace BB.Features.Store.MainPopup.Views.Components
{
    public interface IStatusBoostComponent : IDisposable
    {
        /// <summary>
        /// Raises when status boost ends
        /// </summary>
        event Action Expired;
        void Show(StatusBoostModel statusBoostModel);
        void Hide();
        Task PlayBlinkAnimationsAsync(CancellationToken token);
    }
}
