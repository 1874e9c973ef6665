/*
 * Opens the About popup and wires its buttons before it appears: privacy runs the privacy policy
 * command, the terms, rules and payment terms buttons browse to URLs read from the settings, and
 * payment settings starts a nested flow. The popup is created first, its handlers are attached,
 * and then it is shown with tap-outside dismissal turned off. It is disposed when the show call
 * returns. Payment buttons are revealed only when the settings enable them. A failed payment
 * settings open is reported with a fixed error code, closes the About popup and shows an error
 * popup in a child view context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.PaymentSettings.Commands;
using BB.Features.PaymentSettings.Exceptions;
using BB.Features.PrivacyPolicy;
using Monosyne;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Environment;
using BB.UI.ShowingBehavior;
using ContentSystem.Scenes;
using Core;
using XLog;

namespace BB.Features.About.Commands
{
    public class OpenAboutPopupCommand : IOpenAboutPopupCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IBrowser _browser;
        private readonly IOpenPrivacyPolicyCommand _openPrivacyPolicyCommand;
        private readonly IAboutPopupSettings _aboutPopupSettings;
        private readonly IOpenPaymentSettingsCommand _openPaymentsCommand;
        private readonly ErrorHandling.IErrorHandler _errorHandler;
        private readonly ErrorHandling.IShowErrorPopupCommand _showErrorPopupCommand;
        private readonly IAboutPopupPathResolver _pathResolver;
        
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(OpenAboutPopupCommand));

        public OpenAboutPopupCommand(
            IBrowser browser,
            IShowPopupCommand showPopupCommand,
            IOpenPrivacyPolicyCommand openPrivacyPolicyCommand,
            IAboutPopupSettings aboutPopupSettings,
            IOpenPaymentSettingsCommand openPaymentsCommand,
            ErrorHandling.IErrorHandler errorHandler,
            ErrorHandling.IShowErrorPopupCommand showErrorPopupCommand,
            IAboutPopupPathResolver pathResolver)
        {
            _browser = browser;
            _showPopupCommand = showPopupCommand;
            _openPrivacyPolicyCommand = openPrivacyPolicyCommand;
            _aboutPopupSettings = aboutPopupSettings;
            _openPaymentsCommand = openPaymentsCommand;
            _errorHandler = errorHandler;
            _showErrorPopupCommand = showErrorPopupCommand;
            _pathResolver = pathResolver;
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            // Creating the popup separately from showing it lets the handlers be attached before
            // it appears; the path is asked of the resolver on every call.
            var popupResult = await _showPopupCommand.CreatePopupAsync<IAboutPopup, Unit>(_pathResolver.ResolveAboutPopupPath(), viewContext, token);
            // A cancelled creation yields no popup, so there is nothing to wire up or dispose.
            if (popupResult.IsCancelled)
            {
                return;
            }

            // The using block disposes the popup once ShowPopupAsync returns, and also when it
            // throws.
            using (var popup = popupResult.Result)
            {
                popup.PrivacyClicked += () => _openPrivacyPolicyCommand.Execute();
                popup.TermsOfServiceClicked += () => _browser.BrowseUri(_aboutPopupSettings.TermsOfServiceUrl);
                popup.RulesClicked += () => _browser.BrowseUri(_aboutPopupSettings.RewardsRulesUrl);
                popup.PaymentTermsClicked += () => _browser.BrowseUri(_aboutPopupSettings.PaymentTermsUrl);
                // This handler is attached even when the payment buttons stay hidden, and the
                // nested flow reuses the same token.
                popup.PaymentSettingsClicked += () => OpenPaymentSettings(popup, viewContext, token);
                if (_aboutPopupSettings.IsPaymentButtonsEnabled)
                {
                    popup.ShowPaymentButtons();
                }

                await _showPopupCommand.ShowPopupAsync(popup, viewContext, token, ShowingBehaviors.DefaultNoTapOutside);
            }
        }

        /// <summary>
        /// Returns void so the parameterless event can call it; the click does not wait for it to
        /// finish. The child context is disposed when the method exits, after the error popup has
        /// been awaited.
        /// </summary>
        private async void OpenPaymentSettings(IAboutPopup popup, IViewContext viewContext, CancellationToken token)
        {
            using var childContext = viewContext.CreateChild();
            try
            {
                await _openPaymentsCommand.OpenPaymentSettingsAsync(childContext, token);
            }
            catch (OpenPaymentSettingsUserCanceledException e)
            {
                // A user cancel is only logged: no error is reported and the About popup stays
                // open.
                Log.Info("Open payment setting command failed", e);
            }
            catch (OpenPaymentSettingsException e)
            {
                // One code goes to both the error handler and the error popup, so both refer to
                // the same failure.
                const int openPaymentSettingsError = 2601;
                _errorHandler.Handle(new ReportableError(openPaymentSettingsError, "Open payment setting command failed",
                    e));
                // The About popup is closed before the error popup is shown.
                popup.DoClose(Unit.Nothing);
                await _showErrorPopupCommand.ExecuteAsync(openPaymentSettingsError, childContext, token);
            }
        }
    }
}
