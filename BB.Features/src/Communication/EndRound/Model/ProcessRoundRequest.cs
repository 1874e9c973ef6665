/*
 * Body of the endround/processRound request, filled by EndRoundApi.ProcessRoundAsync with the
 * session id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.EndRound.Model
{
    public class ProcessRoundRequest: AuthenticatedRequestBase
    {
        public string round_id;
        public bool disconnection_flow;
    }
}
