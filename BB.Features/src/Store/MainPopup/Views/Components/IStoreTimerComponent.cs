using System;
using System.Threading;

namespace BB.Features.Store.MainPopup.Views.Components
{
    /// <summary>
    /// Provide control and properties of timer node
    /// </summary>
    public interface IStoreTimerComponent : IDisposable
    {
        event Action Expired;
        /// <summary>
        /// Shows the countdown until endTime; the token stops the countdown.
        /// </summary>
        void Show(string type, DateTime endTime, CancellationToken token);
        /// <summary>
        /// Same as Show, but the timer appears with an animation.
        /// </summary>
        void ShowAnimated(string type, DateTime endTime, CancellationToken token);
        void Hide();
    }
}
