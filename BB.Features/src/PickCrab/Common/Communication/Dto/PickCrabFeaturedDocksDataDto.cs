/*
 * Pairs pick-game data with the inventory for featured docks.
 */
namespace BB.Features.PickCrab.Common.Communication.Dto
{
    public class PickCrabFeaturedDocksDataDto
    {
        public PickCrabGameDataDto gameData;
        public PickCrabInventoryDto inventory;
    }
}
