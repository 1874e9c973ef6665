/*
 * Collected-ingredient view that also works as a data-bound scroll item in a table, with Prepare
 * taking a 2D scale.
 */
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.MVC;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal interface IChefIngredientCollectedTableItemView : IChefIngredientCollectedView, IDataView<ChefIngredientCollectedViewModel>, Monosyne.MVC.IScrollItem
    {
        void Prepare(Vector2D scale);
    }
}
