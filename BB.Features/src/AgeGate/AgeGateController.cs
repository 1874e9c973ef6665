/*
 * Runs the age check when the app starts. OnStart uses persisted settings to decide whether a
 * check is needed, then shows the birth date popup up to the configured number of times. It ends
 * by completing the controller with an AgeGateResult that says whether access is granted. Each
 * chosen date goes through ShowAgeGatePopupAsync to the verifier, and each rejection reports an
 * error and shows an error popup. Granted access, the attempt count and the lockout start time are
 * written back to AgeGateSettings, so later launches either skip the check or stay locked out
 * until the timeout has passed.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.AgeGate.View;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Settings;
using Core;
using Core.Utils;
using Monosyne;


namespace BB.Features.AgeGate
{
    public class AgeGateController : ControllerWithResultBase<AgeGateResult>
    {
        /// <summary>
        /// Number of entries in the year picker, ending at the current year.
        /// </summary>
        private const int YearsToShow = 100;
        
        private readonly IErrorHandler _errorHandler;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly AgeGateSettings _ageGateSettings;
        private readonly ApplicationSettings _applicationSettings;
        private readonly IAgeGateVerifier _ageGateVerifier;

        /// <summary>
        /// True while the stored lockout start plus Timeout is still later than now. The stored
        /// start defaults to a value far in the past, so this stays false until the controller
        /// records a lockout.
        /// </summary>
        private bool LockedOut => _ageGateSettings.LockoutStartDateTime.Value + _ageGateSettings.Timeout > DateTime.UtcNow;

        public AgeGateController(
            IShowPopupCommand showPopupCommand,
            IErrorHandler errorHandler,
            AgeGateSettings ageGateSettings,
            ApplicationSettings applicationSettings,
            IAgeGateVerifier ageGateVerifier)
        {
            _errorHandler = errorHandler;
            _showPopupCommand = showPopupCommand;
            _ageGateSettings = ageGateSettings;
            _applicationSettings = applicationSettings;
            _ageGateVerifier = ageGateVerifier;
        }

        protected override void OnInitialize() { }

        /// <summary>
        /// Every branch calls Complete exactly once and then stops.
        /// </summary>
        protected override async void OnStart()
        {
            if (_ageGateSettings.IsAgeGateEnabled && !_ageGateSettings.IsAccessGranted)
            {
                // The check runs on the first launch, or on a later launch only if an attempt was
                // already recorded. For example, launch count 3 with zero attempts skips straight
                // to a granted result.
                if (_applicationSettings.LaunchCount <= 1 || _ageGateSettings.AgeValidationAttempts > 0)
                {
                    // A lockout still inside the timeout shows the ban message and denies access
                    // without offering the date popup.
                    if (LockedOut) 
                    {
                        await _showPopupCommand.CreateAndShowPopupAsync<IAgeGateErrorPopup, Unit>(
                            ViewContext, StopToken,
                            c =>
                            {
                                c.WithMessage(_ageGateSettings.BanMessage);
                            });
                        Complete(new AgeGateResult(this, false));
                        return;
                    }

                    // The attempt is counted before any popup is shown, so later launches repeat
                    // the check even if this one is cut short.
                    _ageGateSettings.AgeValidationAttempts.Value++;
                    var consecutiveTries = 0;
                    // The post-increment runs the body ConsecutiveTries times. With the default of
                    // 2, the tests are 0<2 and 1<2, so consecutiveTries is 1 and then 2 inside the
                    // body.
                    while (consecutiveTries++ < _ageGateSettings.ConsecutiveTries)
                    {
                        var result = await ShowAgeGatePopupAsync(ViewContext, StopToken);
                        // A popup that did not complete denies access at once, without recording a
                        // lockout start time.
                        if (result.IsCompleted)
                        {
                            if (result.Result)
                            {
                                _ageGateSettings.IsAccessGranted.Value = true;
                                Complete(new AgeGateResult(this, result.Result));
                                return;
                            }
                            else
                            {
                                // True on the final pass, e.g. consecutiveTries 2 of 2, so the
                                // error popup offers to exit instead of trying again.
                                var isLastTry = consecutiveTries == _ageGateSettings.ConsecutiveTries;
                                _errorHandler.Handle(new ReportableError(Errors.AgeGateFailed, "Age check Failed"));

                                await _showPopupCommand.CreateAndShowPopupAsync<IAgeGateErrorPopup, Unit>(
                                    ViewContext, StopToken,
                                    c =>
                                    {
                                        c.WithButtonText(isLastTry ? "Exit" : "Try again")
                                        .WithMessage(_ageGateSettings.LockedOutMessage);
                                    }
                                );
                            }
                        }
                        else
                        {
                            Complete(new AgeGateResult(this, false));
                            return;
                        }
                    }

                    // Reached only after every try was rejected. Recording the time starts the
                    // lockout that LockedOut checks on the next run.
                    _ageGateSettings.LockoutStartDateTime.Value = DateTime.UtcNow;
                    Complete(new AgeGateResult(this, false));
                    return;
                }
            }
            // Reached when the gate is off, access was granted earlier, or this launch needs no
            // check.
            Complete(new AgeGateResult(this, true));
        }

        protected override void OnStop() { }
        protected override void OnDispose() { }

        /// <summary>
        /// Wraps the date popup. A completed popup yields whether the verifier accepts the chosen
        /// date, and anything else yields an empty OperationResult, which OnStart treats as not
        /// completed.
        /// </summary>
        private async Task<OperationResult<bool>> ShowAgeGatePopupAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            var result = false;

            // A stop that was already requested gives a cancelled result without showing a popup.
            if (cancellationToken.IsCancellationRequested)
            {
                return new OperationResult<bool>();
            }

            // The year list and the first day list both use this year. The day list starts with
            // January's 31 entries and is later rebuilt by OnDateChanged from the year and month
            // the popup reports.
            var currentYear = Time.Now.Year;

            var operationResult = 
                await _showPopupCommand.CreateAndShowPopupAsync<IAgeGatePopup, DateTime>(
                    viewContext, cancellationToken,
                    c =>
                    {
                        c.WithData(
                                GetYears(currentYear), GetMonths(), GetDays(currentYear, 1), 99)
                            .WithChangedCallback(OnDateChanged);
                    }
                );

            if (operationResult.IsCompleted)
            {
                result = _ageGateVerifier.IsBirthDateAcceptable(operationResult.Result);
            }

            // A popup that did not complete gives a cancelled result, not an unacceptable date.
            return operationResult.IsCompleted ? new OperationResult<bool>(result) : new OperationResult<bool>();
        }

        /// <summary>
        /// Keeps the day list matching the picked month through DateTime.DaysInMonth. For example,
        /// February gives 29 entries in a leap year and 28 otherwise.
        /// </summary>
        private void OnDateChanged(IAgeGatePopup popup, int year, int month)
        {
            popup.UpdateDays(GetDays(year, month));
        }

        private static AgeGateComponentData[] GetMonths()
        {
            // Month values 1 to 12 are paired with month names from the current culture, so the
            // labels follow that culture.
            return Enumerable.Range(1, 12)
                .Select(
                    i => new AgeGateComponentData(
                        i,
                        System.Globalization.DateTimeFormatInfo.CurrentInfo.GetMonthName(i)))
                             .ToArray();
        }

        private static AgeGateComponentData[] GetDays(int year, int month)
        {
            return Enumerable.Range(1, DateTime.DaysInMonth(year, month))
                .Select(i => new AgeGateComponentData(i, i.ToString()))
                .ToArray();
        }

        private static AgeGateComponentData[] GetYears(int currentYear)
        {
            // Starting at currentYear - 99 with a count of 100 gives the oldest year first. A
            // current year Y yields Y-99 through Y.
            return Enumerable.Range(currentYear - YearsToShow + 1, YearsToShow)
                .Select(i => new AgeGateComponentData(i, i.ToString()))
                .ToArray();
        }
    }
}
