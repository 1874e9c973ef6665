/*
 * Immutable chef tier benefit: an id, separate icon ids for the map and table views, display text
 * and a new-item flag. ChefTierModel keeps these in its Benefits array.
 */
namespace BB.Features.Chef.Domain.Models
{
    internal class ChefTierBenefitModel
    {
        public readonly int Id;
        public readonly int MapIconId;
        public readonly int TableIconId;
        public readonly string Description;
        public readonly bool IsNew;

        public ChefTierBenefitModel(int id, int mapIconId, int tableIconId, string description, bool isNew)
        {
            Id = id;
            MapIconId = mapIconId;
            TableIconId = tableIconId;
            Description = description;
            IsNew = isNew;
        }
    }
}
