/*
 * Gift error entry with a message; its status is read into an int through AnyToIntConverter.
 */
using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Features.Communication.Gifts.Dto
{
	public class GiftErrorDto
	{
		[JsonConverter(typeof(AnyToIntConverter))]
		public int status;
		public string message;
	}
}
