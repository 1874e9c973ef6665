using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Features.Communication.Friends.Dto
{
	/// <summary>
	/// Whether a friend can be joined and where.
	/// </summary>
	public class JoinableDto
	{
		public bool status;

		// Rally city id, for backwards compatibility will return last known city :(
		[JsonConverter(typeof(DefaultIfNull))]
		public int cityId;

	}
}
