/*
 * Casts the raw value to a Json.NET JObject and converts it into the requested type.
 */
using Newtonsoft.Json.Linq;

namespace BB.Features.Communication.GameSettings
{
	public class GameSettingsSerializer : IGameSettingsSerializer
	{
		public TResponse Deserialize<TResponse>(object value)
		{
			return ((JObject) value).ToObject<TResponse>();
		}
	}
}
