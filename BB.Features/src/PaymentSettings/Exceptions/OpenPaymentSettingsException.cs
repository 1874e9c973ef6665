/*
 * Defines the exceptions for opening payment settings. A common base derives from AppException,
 * and four sealed subtypes carry only a message. The subtypes separate an unexpected response,
 * unavailability, maintenance and user cancellation, so callers can catch the base to handle every
 * case or a subtype to handle one.
 */
using Core;

namespace BB.Features.PaymentSettings.Exceptions
{
    public class OpenPaymentSettingsException : AppException
    {
        public OpenPaymentSettingsException(string message) : base(message) { }
    }

    public sealed class OpenPaymentSettingsUnexpectedResponseException : OpenPaymentSettingsException
    {
        public OpenPaymentSettingsUnexpectedResponseException(string message) : base(message) { }
    }

    public sealed class OpenPaymentSettingsUnavailableException : OpenPaymentSettingsException
    {
        public OpenPaymentSettingsUnavailableException(string message) : base(message) { }
    }
    
    public sealed class OpenPaymentSettingsServiceMaintenanceException : OpenPaymentSettingsException
    {
        public OpenPaymentSettingsServiceMaintenanceException(string message) : base(message) { }
    }

    public sealed class OpenPaymentSettingsUserCanceledException : OpenPaymentSettingsException
    {
        public OpenPaymentSettingsUserCanceledException(string message) : base(message) { }
    }
}
