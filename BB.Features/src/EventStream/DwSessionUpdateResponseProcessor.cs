/*
 * Handles check-updates responses by passing the response's dwSessionId to the ambient context as
 * its session id on each Process call. The class keeps no state of its own.
 */
using BB.Features.Communication;
using BB.Features.Communication.User.Model;

namespace BB.Features.EventStream
{
    public class DwSessionUpdateResponseProcessor : ICheckUpdatesResponseProcessor
    {
        private readonly AmbientContext _ambientContext;

        public DwSessionUpdateResponseProcessor(AmbientContext ambientContext)
        {
            _ambientContext = ambientContext;
        }

        public void Process(CheckUpdatesResponse response)
        {
            _ambientContext.SetSessionId(response.dwSessionId);
        }
    }
}
