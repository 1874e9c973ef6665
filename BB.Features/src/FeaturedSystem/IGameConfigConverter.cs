/*
 * Deserializes string data into a GameConfigBase subtype; TryDeserialize reports success as a bool
 * and returns the config through an out parameter.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem
{
	public interface IGameConfigConverter
	{
		TGameConfig Deserialize<TGameConfig>(string data) where TGameConfig : GameConfigBase;
		bool TryDeserialize<TGameConfig>(string data, out TGameConfig gameConfig) where TGameConfig : GameConfigBase;
	}
}
