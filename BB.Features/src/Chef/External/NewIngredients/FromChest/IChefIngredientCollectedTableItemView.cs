/*
 * Table item view that combines the collected-ingredient view with data binding and scroll-item
 * behaviour, plus a Prepare call taking a 2D scale.
 */
using BB.Features.Chef.External.NewIngredients.Common;
using BB.Features.Models.Rewards;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.MVC;

namespace BB.Features.Chef.External.NewIngredients.FromChest {
	internal interface IChefIngredientCollectedTableItemView : IChefIngredientCollectedView, IDataView<ChefIngredientCollectedViewModel>, IScrollItem {
		void Prepare(Vector2D scale);
	}
}
