/*
 * Drives one login browser dialog and turns its events into a single task result. Show creates,
 * dims and sizes the dialog, attaches handlers and returns a task those handlers complete: a
 * success URL yields its parsed query parameters, while closing, failed navigation or a parse
 * error fault it. Every handler shares the one TaskCompletionSource, and its Try methods let only
 * the first outcome count, so a second Show would return the first outcome. Dispose detaches the
 * handlers, closes the dialog and cancels the task if nothing settled it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Browser.Ng;
using Browser.Ng.Dialogs;
using Browser.Ng.Exceptions;
using Browser.Ng.Models;
using OneConnect.Urls;

namespace OneConnect
{
    internal class OneConnectDialogController : IDisposable
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("OneConnectDialogController");

        private readonly IBrowserPlatformServices _browserPlatformServices;
        private readonly IExternalBrowser _externalBrowser;
        private readonly IOneConnectSettings _settings;
        private readonly UriResolver _uriResolver;
        private readonly TaskCompletionSource<Dictionary<string, string>> _taskCompletionSource = new TaskCompletionSource<Dictionary<string, string>>();

        private IBrowserDialog _dialog;

        public OneConnectDialogController(IBrowserPlatformServices browserPlatformServices,
            IExternalBrowser externalBrowser,
            IOneConnectSettings settings,
            UriResolver uriResolver)
        {
            _browserPlatformServices = browserPlatformServices;
            _externalBrowser = externalBrowser;
            _settings = settings;
            _uriResolver = uriResolver;
        }

        public Task<Dictionary<string, string>> Show(string openUrl, DialogMessages message)
        {
            _dialog = _browserPlatformServices.CreateBrowserDialog(openUrl, _settings.Timeout, message);

            _dialog.Dim = _settings.DimAmount;
            SetBounds(_dialog);
            // Handlers attach before Show, so events raised while the first page loads reach them.
            SubscribeToView();

            _dialog.Show();
            return _taskCompletionSource.Task;
        }

        public void Dispose()
        {
            // Show may never have run, leaving no dialog to detach from or close.
            if (_dialog != null)
            {
                UnsubscribeFromView();
                _dialog.Close();
            }

            // Cancels only when no handler completed the task; otherwise it has no effect.
            _taskCompletionSource.TrySetCanceled();
        }

        private void SubscribeToView()
        {
            var dialogControl = _dialog.Control;

            _dialog.Closed += DialogOnClosed;
            _dialog.Closing += OnCloseBtnClicked;
            dialogControl.UrlNavigated += OnUrlNavigated;
            dialogControl.UrlNavigating += OnNavigating;
            dialogControl.UrlNavigationFailed += OnNavigationFailed;
        }

        private void UnsubscribeFromView()
        {
            var dialogControl = _dialog.Control;
            
            _dialog.Closed -= DialogOnClosed;
            _dialog.Closing -= OnCloseBtnClicked;
            dialogControl.UrlNavigated -= OnUrlNavigated;
            dialogControl.UrlNavigating -= OnNavigating;
            dialogControl.UrlNavigationFailed -= OnNavigationFailed;
        }

        private void DialogOnClosed()
        {
            _taskCompletionSource.TrySetException(new BrowserUserCancelledException("User closed browser"));
        }

        private void OnNavigating(NavigatingEventArgs e)
        {
            // A URL matching any external mask opens in the system browser and the event is marked
            // handled; other URLs are left alone.
            if (_settings.ExternalUrlMasks.Any(r => r.IsMatch(e.Url)))
            {
                _externalBrowser.OpenUri(e.Url);
                e.Handled = true;
            }
        }

        private void OnCloseBtnClicked(ClosingEventArgs e)
        {
            // Closing is marked handled in every case; this handler only settles the task or
            // navigates, and Dispose closes the dialog once the awaiting caller finishes.
            e.Handled = true;

            var control = _dialog.Control;
            if (control == null)
            {
                return;
            }

            if (control.Url == null)
            {
                // A missing URL is logged and treated as a user cancel.
                Log.Error("Url is null.", null);
                DialogOnClosed();
            }
            else if (control.Url.StartsWith(_settings.CloseUrlPattern))
            {
                // A page under CloseUrlPattern, which OneConnectSettings sets to the bare base
                // URL, counts as a user cancel when closed.
                DialogOnClosed();
            }
            else
            {
                // Any other page, such as a linked site, sends the dialog back to the start page
                // with a fresh query instead of closing.
                control.NavigateTo(_uriResolver.GetBaseUrlWithQuery());
            }
        }

        private void OnUrlNavigated(string url)
        {
            // The close button is hidden after every completed navigation, not only on success.
            _dialog.HideCloseButton();
            try
            {
                // Only pages starting with SuccessUrl complete the task; other navigations pass
                // through.
                if (url.StartsWith(_settings.SuccessUrl))
                {
                    var result = ProcessParams(url);
                    _taskCompletionSource.TrySetResult(result);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error occured in callback", ex);
                // A parse failure, such as a repeated key, faults the task instead of escaping the
                // event handler.
                _taskCompletionSource.TrySetException(ex);
            }
        }

        private void OnNavigationFailed()
        {
            // Any failed navigation faults the task with a no-internet error, which
            // ExecuteBrowserAction rethrows as OneConnectNoInternetException.
            _taskCompletionSource.TrySetException(new BrowserNoInternetException("Browser navigation failed"));
        }

        private void SetBounds(IBrowserDialog browserDialog)
        {
            float width, height;
            // Margins is a percentage: 10 gives a scale of 0.9.
            var scale = (100f - _settings.Margins) / 100;
            var size = browserDialog.MaxSize;

            // Landscape fits the height and derives width from AspectRatio; portrait fits the
            // width. With a 2000x1000 maximum and the defaults: height 900, width 832.5, x 583.75,
            // y 50.
            if (size.Width > size.Height)
            {
                height = size.Height * scale;
                width = height * _settings.AspectRatio;
            }
            else
            {
                width = size.Width * scale;
                height = width / _settings.AspectRatio;
            }

            var x = (size.Width - width) / 2;
            var y = (size.Height - height) / 2;

            // Offsets are clamped at zero when the computed size exceeds the maximum along an
            // axis.
            browserDialog.Bounds = new Rectangle(Math.Max(x, 0), Math.Max(y, 0), width, height);
        }

        private static Dictionary<string, string> ProcessParams(string url)
        {
            // Uri.Query keeps its leading '?', which the next line strips; a URL with no query
            // ends up as an empty dictionary.
            var query = new Uri(url).Query;
            var keyValues = query.Substring(query.IndexOf('?') + 1).Split('&').Select(o => o.Split('='));
            // Pieces without exactly one '=' are dropped, such as a bare flag or a=b=c; keys and
            // values are unescaped, and a repeated key makes ToDictionary throw. Example:
            // ?exitCode=X&flag gives one entry, exitCode=X.
            return keyValues.Where(items => items.Length == 2)
                .ToDictionary(pair => Uri.UnescapeDataString(pair[0]), pair => Uri.UnescapeDataString(pair[1]));
        }
    }
}
