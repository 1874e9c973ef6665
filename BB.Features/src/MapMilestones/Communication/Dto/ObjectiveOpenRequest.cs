/*
 * Authenticated request shape that carries a list of objective ids.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.MapMilestones.Communication.Dto
{
    public class ObjectiveOpenRequest : AuthenticatedRequestBase
    {
        public int[] objective_ids;
    }
}
