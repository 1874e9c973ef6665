/*
 * Payload type with no fields.
 */
using BB.Bingo.Common.Exception;

namespace BB.Bingo.Room.Common.Communication.Models
{
	public class RoomReloadModel
	{
	}
}
