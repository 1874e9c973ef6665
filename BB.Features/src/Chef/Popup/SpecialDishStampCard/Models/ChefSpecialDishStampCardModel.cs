using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Models
{
    /// <summary>
    /// Model describing the convenient payload for chef special dish stamp card popup.
    /// </summary>
    internal class ChefSpecialDishStampCardModel
    {
        /// <summary>
        /// Mixed list of past and other special dishes; AllPastDishesAreCooked filters it by
        /// runtime type.
        /// </summary>
        public readonly IReadOnlyList<ChefSpecialDishModelBase> Dishes;
        public readonly ChefSpecialDishMilestonesModel Milestones;

        public ChefSpecialDishStampCardModel(IReadOnlyList<ChefSpecialDishModelBase> dishes, ChefSpecialDishMilestonesModel milestones)
        {
            Dishes = dishes;
            Milestones = milestones;
        }

        /// <summary>
        /// Determines whether all the past special dishes are cooked.
        /// </summary>
        public bool AllPastDishesAreCooked => Dishes.OfType<ChefPastSpecialDishModel>().All(d => d.WasCooked);

        /// <summary>
        /// Any dish type counts here, not only past dishes. On an empty list both properties return
        /// true, since All holds vacuously.
        /// </summary>
        public bool AllDishesAreCooked => Dishes.All(d => d.WasCooked);
    }
}
