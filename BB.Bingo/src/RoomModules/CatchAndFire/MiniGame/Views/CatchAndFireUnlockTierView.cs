/*
 * Serves as the popup placed in the mini-game view's transition_popup_ph placeholder. ShowAsync
 * and HideAsync return the task from switching the transition_popup node to show or hide, so
 * callers can await either transition.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
	internal class CatchAndFireUnlockTierView : UiControl, ICatchAndFireUnlockTierView
	{
		private readonly IControlComponentHolder _viewStates;

		public CatchAndFireUnlockTierView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_viewStates = rootNode.FindById<IControlComponentHolder>("transition_popup");
		}

		public System.Threading.Tasks.Task ShowAsync()
		{
			return _viewStates.ToStateAsync("show");
		}

		public System.Threading.Tasks.Task HideAsync()
		{
			return _viewStates.ToStateAsync("hide");
		}
	}
}
