/*
 * Builds the About popup, wires its links and payment-settings action, and shows it until it
 * closes. ExecuteAsync asks the options view factory for the popup, passing the payment-button
 * setting, and returns early if loading was cancelled. It then subscribes handlers that open the
 * privacy policy, browse the configured URLs or start payment settings. Finally it shows the popup
 * with fading, a snapshot background and tap-outside cancel. OpenPaymentSettings runs separately
 * from the popup's await and may close the popup and show an error popup.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Options.Views;
using BB.Commands;
using BB.Controllers;
using BB.Environment;
using BB.Features.About;
using BB.Features.ErrorHandling;
using BB.Features.PaymentSettings.Commands;
using BB.Features.PaymentSettings.Exceptions;
using BB.Features.PrivacyPolicy;
using BB.Features.Utils.Showing;
using BB.Utils;
using Core;
using Monosyne;
using XLog;

namespace BB.App.Facelift.UserInterface.Options
{
    /// <summary>
    /// Keeps no per-call state; each popup and its handlers exist only within one ExecuteAsync
    /// call.
    /// </summary>
    internal class FaceliftOpenAboutPopupCommand : IFaceliftOpenAboutPopupCommand
    {
        /// <summary>
        /// Static logger shared by all instances; used only when the user cancels opening payment
        /// settings.
        /// </summary>
        private static readonly Logger Log = LogManager.Default.GetLogger("OpenAboutPopupCommand");

        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IBrowser _browser;

        private readonly IOpenPrivacyPolicyCommand _openPrivacyPolicyCommand;
        private readonly IAboutPopupSettings _aboutPopupSettings;
        private readonly IOpenPaymentSettingsCommand _openPaymentsCommand;
        private readonly IErrorHandler _errorHandler;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;

        private readonly IOptionsViewFactory _optionsViewFactory;
        /// <summary>
        /// Called once per execution to get a builder for that popup's showing behavior.
        /// </summary>
        private readonly Func<ShowingBehaviorFactory> _showingBehaviorFactory;

        public FaceliftOpenAboutPopupCommand(
            IBrowser browser,
            IShowPopupCommand showPopupCommand,
            IOpenPrivacyPolicyCommand openPrivacyPolicyCommand,
            IAboutPopupSettings aboutPopupSettings,
            IOpenPaymentSettingsCommand openPaymentsCommand,
            IErrorHandler errorHandler,
            IShowErrorPopupCommand showErrorPopupCommand,
            IOptionsViewFactory optionsViewFactory,
            Func<ShowingBehaviorFactory> showingBehaviorFactory)
        {
            _browser = browser;
            _showPopupCommand = showPopupCommand;
            _openPrivacyPolicyCommand = openPrivacyPolicyCommand;
            _aboutPopupSettings = aboutPopupSettings;
            _openPaymentsCommand = openPaymentsCommand;
            _errorHandler = errorHandler;
            _showErrorPopupCommand = showErrorPopupCommand;
            _optionsViewFactory = optionsViewFactory;
            _showingBehaviorFactory = showingBehaviorFactory;
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            // The payment-button flag is read from settings at creation time and passed to the
            // factory.
            var aboutPopupResult =
                await _optionsViewFactory.CreateAboutPopupAsync(_aboutPopupSettings.IsPaymentButtonsEnabled, token);
            // A popup that finished loading after cancellation is disposed here, because the using
            // block below is never reached.
            if (aboutPopupResult.IsCancelled || token.IsCancellationRequested)
            {
                aboutPopupResult.DisposeIfCompleted();
                return;
            }

            // The popup is disposed once showing completes, whether it was closed or cancelled.
            using (var popup = aboutPopupResult.Result)
            {
                var showingBehavior = _showingBehaviorFactory()
                    .WithAnimatedFading()
                    .WithSnapshot()
                    .WithCancelOnTapOutside()
                    .Create();
            
                // The lambdas are never unsubscribed; they stay attached to a popup that is
                // disposed when the using block ends.
                popup.PrivacyClicked += () => _openPrivacyPolicyCommand.Execute();
                popup.TermsOfServiceClicked += () => _browser.BrowseUri(_aboutPopupSettings.TermsOfServiceUrl);
                popup.RewardsRulesClicked += () => _browser.BrowseUri(_aboutPopupSettings.RewardsRulesUrl);
                popup.PaymentTermsClicked += () => _browser.BrowseUri(_aboutPopupSettings.PaymentTermsUrl);
                // Async void handler; its failures are handled inside and never reach the popup.
                popup.PaymentSettingsClicked += () => OpenPaymentSettings(popup, viewContext, token);
                
                // The same token also reaches the payment-settings handler, which passes it on to
                // its own payment-settings and error-popup calls.
                await _showPopupCommand.ShowPopupAsync(popup, viewContext, token, showingBehavior);
            }
        }

        /// <summary>
        /// Opens payment settings in a child context that is disposed when the attempt ends,
        /// including on error.
        /// </summary>
        private async void OpenPaymentSettings(IFaceliftAboutPopup popup, IViewContext viewContext, CancellationToken token)
        {
            // The child context outlives the click handler's return, since disposal waits for the
            // awaited command and any error popup.
            using (var childContext = viewContext.CreateChild())
            {
                try
                {
                    await _openPaymentsCommand.OpenPaymentSettingsAsync(childContext, token);
                }
                catch (OpenPaymentSettingsUserCanceledException e)
                {
                    // A user cancellation is only logged: nothing is reported, the About popup
                    // stays open and no error popup appears.
                    Log.Info("Open payment setting command failed", e);
                }
                catch (OpenPaymentSettingsException e)
                {
                    // Other payment-settings failures are reported with code 2601, the popup is
                    // closed, and an error popup with the same code is then shown.
                    _errorHandler.Handle(new BB.Features.ErrorHandling.ErrorReporter.ReportableError(2601, 
                        "Open payment setting command failed", e));
                    // The About popup is closed before the error popup is awaited, so the error
                    // popup is shown in the child context after it.
                    popup.DoClose(Unit.Nothing);
                    await _showErrorPopupCommand.ExecuteAsync(2601, childContext, token);
                }
            }
        }
    }
}
