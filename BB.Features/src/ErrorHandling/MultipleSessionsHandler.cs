/*
 * Turns a multiple-sessions condition into a forced session close: Handle raises CloseSession with
 * a relogin-requested reason labelled "Multiple sessions" and error code 431.
 */
using BB.Features.Session;

namespace BB.Features.ErrorHandling
{
    internal class MultipleSessionsHandler : IMultipleSessionsHandler
    {
        private readonly ISessionEventAggregator _eventAggregator;

        public MultipleSessionsHandler(ISessionEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public void Handle()
        {
            _eventAggregator.CloseSession.Raise(Reason.ReloginRequested("Multiple sessions").WithErrorCode(431));
        }
    }
}
