/*
 * Request for a check-updates call on the authenticated base; several yes or no values travel as
 * ints, while lobbyTrigger is a bool.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.User.Model
{
    public class CheckUpdatesRequest : AuthenticatedRequestBase
    {
        public int gcVersion;
        public ulong[] features;
        public int systemFeaturesOnly;
        public bool lobbyTrigger;
        public int one_reward_tier;
        public string appsflyerId;
        public int areNotificationsEnabled;
    }
}
