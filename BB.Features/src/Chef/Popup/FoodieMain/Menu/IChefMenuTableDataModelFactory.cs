/*
 * Creates the AbstractTableModel that menu views take through SetDataModel.
 */
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.FoodieMain.Menu
{
	internal interface IChefMenuTableDataModelFactory
	{
		AbstractTableModel Create();
	}
}
