/*
 * Milestone request body with only the authenticated base fields; ProcessMilestoneApi sets sid.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.ProcessMilestone.Communication
{
    public class ProcessMilestoneRequest : AuthenticatedRequestBase
    {
    }
}
