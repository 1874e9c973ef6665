// Replaces the Browser.Ng library's Android browser dialog: a stand-in with no screen, which keeps its state and raises its events.
using System;
using Browser.Ng.Dialogs;
using Browser.Ng.Models;

namespace Browser.Ng.Android
{
    /// <summary>
    /// Show opens the dialog's URL in its control; Close closes a shown dialog and raises Closed.
    /// The stand-in screen is 1920x1080 with no system panels.
    /// </summary>
    internal sealed class BrowserDialog : IBrowserDialog
    {
        private static readonly Size ScreenSize = new Size(1920, 1080);

        private readonly string _url;
        private readonly BrowserControl _control = new BrowserControl();
        private bool _isShown;

        public BrowserDialog(string url, TimeSpan timeout, DialogMessages messages)
        {
            _url = url;
            Timeout = timeout;
            Messages = messages;
            Bounds = new Rectangle(0, 0, ScreenSize.Width, ScreenSize.Height);
        }

        public event Action Closed;

        public event Action<ClosingEventArgs> Closing;

        public TimeSpan Timeout { get; }

        public DialogMessages Messages { get; }

        public bool IsCloseButtonVisible { get; private set; } = true;

        public IBrowserControl Control => _control;

        public float Dim { get; set; }

        public Rectangle Bounds { get; set; }

        public Size MaxSize => ScreenSize;

        public Size MaxSizeWithoutSystemPanels => ScreenSize;

        public void Show()
        {
            if (_isShown) {
                return;
            }

            _isShown = true;
            _control.NavigateTo(_url);
        }

        public void Close()
        {
            if (!_isShown) {
                return;
            }

            _isShown = false;
            Closed?.Invoke();
        }

        public void HideCloseButton()
        {
            IsCloseButtonVisible = false;
        }
    }
}
