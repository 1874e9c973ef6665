/*
 * Carries a chef's chest level and maximum level as read-only values, keyed by chef id, with
 * nothing checked or derived.
 */
namespace BB.Features.Chef.Domain.Models
{
    public class ChefChestInfoModel
    {
        public readonly int ChefId;
        public readonly int Level;
        public readonly int MaximumLevel;

        public ChefChestInfoModel(int chef_id, int level, int maximumLevel)
        {
            ChefId = chef_id;
            Level = level;
            MaximumLevel = maximumLevel;
        }
    }
}
