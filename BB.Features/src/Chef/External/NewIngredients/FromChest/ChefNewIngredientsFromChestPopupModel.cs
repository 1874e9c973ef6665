/*
 * Data for the ingredients-from-chest popup: chest groups, summary ingredients, shuffle state and
 * a pantry map, with the tip and feed post passed to the base. Two values are derived from the
 * groups at construction.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.External.NewIngredients.Common;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Feed.Model;

namespace BB.Features.Chef.External.NewIngredients.FromChest
{
    internal class ChefNewIngredientsFromChestPopupModel : ChefNewIngredientsPopupModelBase
    {
        public readonly IReadOnlyList<ChefChestsGroupModel> ChestsGroups;
        public readonly int MaxIngredientsPerModel;
        public readonly bool IsMultipleChests;
        public readonly IReadOnlyList<ChefIngredientCollectedViewModel> SummaryIngredients;
        /// <summary>
        /// The pantry map starts empty. Unlike the other fields, it is mutable and can be filled or
        /// replaced after construction.
        /// </summary>
        public Dictionary<int, long> IngredientsInPantry = new Dictionary<int, long>();
        
        public readonly ChefIngredientShufflesModel ShufflesModel;

        public ChefNewIngredientsFromChestPopupModel(
            IReadOnlyList<ChefChestsGroupModel> chestsGroups,
            IReadOnlyList<ChefIngredientCollectedViewModel> summaryIngredients, 
            ChefIngredientShufflesModel shufflesModel,
            ChefExternalTipModel tipModel,
            FeedpostModel feedpostModel) : base(tipModel, feedpostModel)
        {
            ChestsGroups = chestsGroups;
            // This is the largest ingredient count of any chest in any group. Max throws on an
            // empty sequence, so there must be at least one group and every group must contain a
            // chest.
            MaxIngredientsPerModel = ChestsGroups.Max(g => g.Chests.Max(c => c.Ingredients.Count));
            // True when the chests of all groups together number more than one. For example, two
            // groups with one chest each give true.
            IsMultipleChests = ChestsGroups.SelectMany(x => x.Chests).Count() > 1;
            SummaryIngredients = summaryIngredients;
            
            ShufflesModel = shufflesModel;
        }
    }
}
