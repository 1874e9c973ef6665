/*
 * Switches the "small_item" state holder between the run start, idle and stop states and sets
 * local position. ThanksgivingCharacterComponent issues these calls.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
	internal class ThanksgivingCharacterFollowerView : UiControl, IThanksgivingCharacterFollowerView
	{
		private readonly IControlComponentHolder _itemStates;

		public ThanksgivingCharacterFollowerView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			_itemStates = rootNode.FindById<IControlComponentHolder>("small_item");
		}

		public void SetStateStartRun()
		{
			_itemStates.ToState("run_start");
		}

		public void SetStateRun()
		{
			_itemStates.ToState("run_idle");
		}

		public void SetStateStopRun()
		{
			_itemStates.ToState("run_stop");
		}

		/// <summary>
		/// The position is local to the followers placeholder the view is added to.
		/// </summary>
		public void SetPosition(Vector2D position)
		{
			Content.TransformModel.Position = position;
		}
	}
}
