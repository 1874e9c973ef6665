/*
 * Switches the dish node's "dish_states" state holder between a static state and the forward and
 * back cooking animations.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.Dish
{
	internal class ChefDishView : UiControl, IChefDishView
	{
		private readonly IControlComponentHolder _dishStates;

		public ChefDishView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			// The state holder is looked up once by id, and every method below switches it by
			// state name.
			_dishStates = rootNode.FindById<IControlComponentHolder>("dish_states");
		}

		public void ToCookingState()
		{
			_dishStates.ToStateSafe("static");
		}

		public Task AnimateStartCookingAsync()
		{
			return _dishStates.ToStateSafeAsync("anim");
		}

		public Task AnimateEndCookingAsync()
		{
			return _dishStates.ToStateSafeAsync("anim_back");
		}
	}
}
