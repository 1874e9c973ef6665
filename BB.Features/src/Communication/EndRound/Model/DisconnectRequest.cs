/*
 * Body of the endround/disconnect request, filled by EndRoundApi.DisconnectAsync. The session id
 * goes into the inherited sid field.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.EndRound.Model
{
    public class DisconnectRequest: AuthenticatedRequestBase
    {
        public string round_purchase_id;
        public int sfs_id;
        public string game_id;
        public int city_id;
    }

}
