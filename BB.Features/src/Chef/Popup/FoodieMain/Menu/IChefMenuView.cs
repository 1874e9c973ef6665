/*
 * FoodieMain menu view that takes an AbstractTableModel and exposes the placeholder for the
 * category rewards area.
 */
using BB.Assets;
using Monosyne.Scene.V3;
using ContentSystem.Scenes;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.FoodieMain.Menu
{
	internal interface IChefMenuView : IContentView, IDisposableOwner
	{
		ContainerNode CategoryRewardsAreaPlaceholder { get; }
		void SetDataModel(AbstractTableModel dataModel);
		/// <summary>
		/// Returns a menu view, so binding can be chained.
		/// </summary>
		IChefMenuView WithBinding(IDataViewBinding binding);
	}
}
