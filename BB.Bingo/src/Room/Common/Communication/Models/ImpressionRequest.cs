/*
 * Authenticated request body carrying a city id and a type.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Bingo.Room.Common.Communication.Models
{
	internal class ImpressionRequest : AuthenticatedRequestBase
	{
		public int cityId;
		public string type;
	}
}
