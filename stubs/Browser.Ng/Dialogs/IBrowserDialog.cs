// Replaces the Browser.Ng library's browser dialog interface (stand-in written from the game's callers).
using System;
using Browser.Ng.Models;

namespace Browser.Ng.Dialogs
{
    /// <summary>
    /// A dialog holding a browser control. Closing is raised when the user asks to close (a
    /// handler may mark it handled to keep the dialog open); Closed is raised when it closes.
    /// </summary>
    public interface IBrowserDialog
    {
        event Action Closed;

        event Action<ClosingEventArgs> Closing;

        IBrowserControl Control { get; }

        float Dim { get; set; }

        Rectangle Bounds { get; set; }

        Size MaxSize { get; }

        Size MaxSizeWithoutSystemPanels { get; }

        void Show();

        void Close();

        void HideCloseButton();
    }
}
