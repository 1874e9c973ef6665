/*
 * Declares a factory whose one parameterless Create returns an AbstractTableModel.
 */
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.Main.Menu.Kitchen
{
    internal interface IChefKitchenMenuTableDataModelFactory
    {
        AbstractTableModel Create();
    }
}
