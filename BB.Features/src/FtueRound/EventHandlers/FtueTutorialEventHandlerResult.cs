/*
 * Flags a tutorial event handler returns, which combine bitwise.
 */
using System;

namespace BB.Features.FtueRound.EventHandlers {
    [Flags]
    public enum FtueTutorialEventHandlerResult {
        Unhandled = 0,
        Handled = 1 << 0,
        CompleteController = 1 << 1,
        /// <summary>
        /// Equals 3: both Handled (1) and CompleteController (2) are set.
        /// </summary>
        HandleLevelUp = Handled | CompleteController,
        ContinueHandling = 1 << 2
    }
}
