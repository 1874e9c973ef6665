/*
 * Immutable chest reward option: the chest type id, asset name, display name and amount, with the
 * amount stored as a long.
 */
namespace BB.Features.Chef.Domain.Models
{
    public class StagedChestRewardOptionsModel
    {
        public readonly int ChestTypeId;
        public readonly string ChestAsset;
        public readonly long Amount;
        public readonly string ChestName;

        public StagedChestRewardOptionsModel(int chestTypeId, string chestAsset, long amount, string chestName) {
            this.ChestTypeId = chestTypeId;
            ChestAsset = chestAsset;
            Amount = amount;
            this.ChestName = chestName;
        }
    }
}
