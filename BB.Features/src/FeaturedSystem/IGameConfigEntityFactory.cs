/*
 * Creates a single game config entity or a list of them, of a GameConfigBase subtype, by config
 * name.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem
{
	public interface IGameConfigEntityFactory
	{
		GameConfigEntity<T> Create<T>(string configName) where T : GameConfigBase;
		GameConfigEntityList<T> CreateList<T>(string configName) where T : GameConfigBase;
	}
}
