/*
 * Identifies the aggregate a server command acted on, by id and numeric type.
 */
namespace BB.Features.Communication.Gifts.Dto
{
	public class CommandAgregateDto
	{
		public string id;
		public int type;
	}
}
