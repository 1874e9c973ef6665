/*
 * Request and response shapes for marking objectives viewed, each carrying only objective ids.
 */
namespace BB.Features.MapMilestones.Communication.Dto
{
    public class MarkObjectivesAsViewedRequest : BB.Features.Communication.Common.Model.AuthenticatedRequestBase
    {
        public int[] objective_ids;
    }

    public class MarkObjectivesAsViewedResponse
    {
        public int[] objective_ids;
    }
}
