/*
 * Pairs game metadata with symbol balances in one payload.
 */
namespace BB.Features.Craft.Common.Communication.Dto
{
    public class CraftDto
    {
        public CraftGameDataDto gameData;
        public CraftInventoryDto inventory;
    }
}
