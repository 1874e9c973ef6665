/*
 * Round state change payload; Newtonsoft's StringEnumConverter reads both the current and previous
 * state from their string names.
 */
using BB.Features.BingoGame;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BB.Bingo.Room.Common.Communication.Models
{
	public class BingoRoundStateDataModel
	{
		[JsonConverter(typeof(StringEnumConverter))]
		public BingoRoundState name;

		[JsonConverter(typeof(StringEnumConverter))]
		public BingoRoundState previousName;
	}
}
