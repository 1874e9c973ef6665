/*
 * Takes reportable errors through Handle and exposes an ErrorHandled event for them.
 */
using BB.Features.ErrorHandling.ErrorReporter;
using System;

namespace BB.Features.Resources.Remote
{
    public interface IRemoteResourceErrorHandler
    {
        event Action<ReportableError> ErrorHandled;
        void Handle(ReportableError error);
    }
}
