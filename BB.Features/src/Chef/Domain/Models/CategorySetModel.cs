/*
 * Groups categories into a set with its own flags, promo flag and cook state, and picks the
 * highlighted category when built. OrderId is the only field left writable.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Chef.Domain.Models
{
	internal class CategorySetModel
	{
		public readonly int Id;
		public readonly string Name;
		public readonly bool IsCompleted;
		public readonly bool IsUnlocked;
		public readonly bool IsSecret;
		public readonly bool IsVisible;
		public readonly IReadOnlyList<CategoryModel> Categories;
		public readonly CategoryModel HighlightedCategory;
		public readonly bool HasPromo;
		public readonly CookStateType CookState;

		public readonly ulong SetVideoFeatureId;
		public int OrderId;

		public CategorySetModel(int id, string name, bool isCompleted, bool isUnlocked, bool isSecret, bool isVisible, 
			IReadOnlyList<CategoryModel> categories, bool hasPromo, CookStateType cookState, ulong setVideoFeatureId)
		{
			Id = id;
			Name = name;
			IsCompleted = isCompleted;
			IsUnlocked = isUnlocked;
			IsSecret = isSecret;
			IsVisible = isVisible;
			Categories = categories;
			// The last unlocked category in list order is picked. With A unlocked, B unlocked and
			// C locked, the pick is B. When no category is unlocked, the result is null.
			HighlightedCategory = Categories.LastOrDefault(c => c.IsUnlocked);
			HasPromo = hasPromo;
			CookState = cookState;
			SetVideoFeatureId = setVideoFeatureId;
		}
	}
}
