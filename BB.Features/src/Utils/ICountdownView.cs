/*
 * View callbacks for a countdown: started, updated with a TimeSpan, and ended.
 */
using System;

namespace BB.Features.Utils
{
    public interface ICountdownView
    {
        #region Public Methods

        void OnStarted();

        void OnUpdated(TimeSpan timeSpan);

        void OnEnded();

        #endregion
    }
}
