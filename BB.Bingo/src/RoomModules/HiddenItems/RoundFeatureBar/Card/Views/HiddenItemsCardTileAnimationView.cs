/*
 * Wraps the effect played over a hidden-items card tile. SetPosition moves the content node, and
 * ShowAsync switches the visual_effect holder to its show state and returns the task of that
 * switch for callers to await.
 */
namespace BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views
{
	using System.Threading.Tasks;
	using Assets;
	using BB.MonosyneExt;
	using BB.MonosyneExt.Utils;
	using Monosyne;
	using Monosyne.Content;
	using Monosyne.Scene.Components;
	using Monosyne.Scene.V3;


	internal class HiddenItemsCardTileAnimationView : UiControl, IHiddenItemsCardTileAnimationView
	{
		private readonly IControlComponentHolder			_animationStates;

		public HiddenItemsCardTileAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_animationStates												= rootNode.FindByIdAndVerify<IControlComponentHolder>("visual_effect");
		}


		public void SetPosition(Vector2D position)
		{
			Content.TransformModel.Position									= position;
		}


		public Task ShowAsync()
		{
			return _animationStates.ToStateAsync("show");
		}
	}
}
