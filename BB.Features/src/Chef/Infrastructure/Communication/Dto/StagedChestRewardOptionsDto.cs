/*
 * Staged chest option: chest type, asset, name, and an amount as long.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    public class StagedChestRewardOptionsDto
    {
        public int chest_type;
        public string chest_asset;
        public long amount;
        public string chest_name;
    }
}
