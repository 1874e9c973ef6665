/*
 * Authenticated request for the mute list; it adds no fields.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Chat.Dto
{
	internal class MuteListRequest : AuthenticatedRequestBase
	{
	}
}
