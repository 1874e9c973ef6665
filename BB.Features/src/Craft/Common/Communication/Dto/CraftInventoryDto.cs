/*
 * Two symbol balances that CraftConverter copies into CraftInventoryModel.
 */
namespace BB.Features.Craft.Common.Communication.Dto
{
    public class CraftInventoryDto
    {
        public int eventSymbolsBalance;
        public int marketSymbolsBalance;
    }
}
