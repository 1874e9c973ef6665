/*
 * Wraps a flying-rewards scene node. Position reads and writes the content's transform, and the
 * fly action switches the node's "states" holder to "anim" and waits for it to finish, so callers
 * place the view first and then run the returned action.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Assets;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using static BB.MonosyneExt.Utils.StateUtils;
using static BB.MonosyneExt.NodeExtensions;

namespace BB.Features.PickCrab.Game.Resources.Views {

	internal class PickCrabFlyMultipleRewardsView : UiControl, IPickCrabFlyMultipleRewardsView
	{
		private readonly IControlComponentHolder _animStates;

		public PickCrabFlyMultipleRewardsView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_animStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("states");
		}

		public Vector2D Position
		{
			get => Content.TransformModel.Position;
			set => Content.TransformModel.Position = value;
		}

		public AbstractAction GetFlyAction() => _animStates.ChangeStateAndWait("anim");
	}

}
