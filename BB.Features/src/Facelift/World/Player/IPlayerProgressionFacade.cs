/*
 * Declares per-city progression queries by city id, per-island lock queries by index, and the last
 * unlocked city's id.
 */
namespace BB.Features.Facelift.World.Player
{
	public interface IPlayerProgressionFacade
	{
		int GetStarsAmount(int cityId);

		bool IsLastProgressionCity(int cityId);

		bool IsLastUnlockedCity(int cityId);

		bool WillUnlockNextCity(int cityId);

		int LastUnlockedCityId { get; }

		bool IsCityLocked(int cityId);

		bool IsIslandLocked(int islandIndex);
	}
}
