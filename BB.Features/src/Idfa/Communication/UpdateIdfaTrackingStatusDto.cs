/*
 * Request body for the IDFA status update: the status string on top of the authenticated base
 * request.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Idfa.Communication
{
    public class UpdateIdfaTrackingStatusDto : AuthenticatedRequestBase
    {
        public string status;
    }
}
