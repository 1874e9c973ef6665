/*
 * Holds a read-only snapshot of one cooking category: its flags, dishes and rewards. Two values
 * are worked out once in the constructor: the highlighted dish and whether cooking can start. Only
 * OrderId and CategorySet stay writable, so they can be filled in after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.Chef.Domain.Models
{
    internal class CategoryModel
    {
        public readonly int Id;
        public readonly int CategorySetId;
        public readonly string Name;
        public readonly bool IsCompleted;
        public readonly CookStateType CookState;
        public readonly bool HasPromo;
        public readonly bool IsUnlocked;
        public readonly bool IsSecret;
        public readonly bool IsVisible;
        public readonly IReadOnlyList<DishModel> Dishes;
        public readonly DishModel HighlightedDish;
        public readonly bool ReadyToCook;
        public readonly IReadOnlyList<RewardModel> Rewards;
	    public int OrderId;
	    public CategorySetModel CategorySet;

        public CategoryModel(int id, int categorySetId, string name, bool isCompleted, CookStateType cookState, int highlightedDishId, bool hasPromo, 
	        bool unlocked, bool secret, bool visible, IReadOnlyList<DishModel> dishes, IReadOnlyList<RewardModel> rewards)
        {
            // A category without dishes is rejected here. This guarantees that Dishes[0] exists as
            // the fallback below.
            if (dishes.IsNullOrEmpty()) throw new ArgumentException("Category must contain at least one dish.");
            Id = id;
            CategorySetId = categorySetId;
            Name = name;
            IsCompleted = isCompleted;
            CookState = cookState;
            HasPromo = hasPromo;
            IsUnlocked = unlocked;
            IsSecret = secret;
            IsVisible = visible;
            Dishes = dishes;
            // An id that matches no dish falls back to the first dish in the list.
            HighlightedDish = Dishes.FirstOrDefault(d => highlightedDishId == d.Id) ?? Dishes[0];
            // Both ReadyToCook and ReadyToCookFirstTime count as ready.
            ReadyToCook = CookState == CookStateType.ReadyToCook || CookState == CookStateType.ReadyToCookFirstTime;
            Rewards = rewards;
        }

        /// <summary>
        /// True only when every dish has a non-null Promo that is active; a null Promo counts as no
        /// promo.
        /// </summary>
        public bool AllDishesHavePromo => Dishes.All(d => d.Promo is { IsActive: true });

        public bool IsLocked => !IsUnlocked;
    }
}
