/*
 * Internal sync request that adds nothing to AuthenticatedRequestBase.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.SocialNetwork.Friends.Communication.Models
{
	internal class SocialNetworkSyncRequest : AuthenticatedRequestBase { }
}
