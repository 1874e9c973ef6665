/*
 * UI control for one tip, wrapping a scene node whose "tooltip" component switches between an
 * empty and an animated state.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.WaitRackTips.Views
{
	internal class WaitRackTip : UiControl, IWaitRackTip
	{
		private readonly IControlComponentHolder _tooltip;

		public WaitRackTip(ContainerNode rootNode, IHierarchicContentManager contentManager) 
			: base(rootNode, contentManager)
		{
			_tooltip = rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip");
		}

		/// <summary>
		/// The carousel calls this before placing a tip in the next slot, then switches to
		/// animated, so the tooltip passes through both states each time it is shown.
		/// </summary>
		public void SetEmptyState()
		{
			_tooltip.ToState("empty");
		}

		public void SetAnimatedState()
		{
			_tooltip.ToState("anim");
		}
	}
}
