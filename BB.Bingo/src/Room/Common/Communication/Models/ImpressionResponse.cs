/*
 * Response payload with no fields.
 */
namespace BB.Bingo.Room.Common.Communication.Models
{
	public class ImpressionResponse
	{
	}
}
