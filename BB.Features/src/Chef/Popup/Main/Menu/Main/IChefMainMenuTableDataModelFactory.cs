/*
 * Declares a factory whose one parameterless Create returns an AbstractTableModel.
 */
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.Main.Menu.Main
{
    internal interface IChefMainMenuTableDataModelFactory
    {
        AbstractTableModel Create();
    }
}
