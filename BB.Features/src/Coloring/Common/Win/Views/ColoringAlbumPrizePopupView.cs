/*
 * Popup that shows the album prize rewards and an optional share checkbox. The collect button
 * closes it with Unit.Nothing, also answers the Enter key when the keyboard settings allow it, and
 * the back button is ignored. Showing and hiding run through the "popup_states" holder.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Common.Extension;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;
using BB.MonosyneExt;

namespace BB.Features.Coloring.Common.Win.Views
{
	internal class ColoringAlbumPrizePopupView : Popup<Unit>, IColoringAlbumPrizePopupView
	{
		private readonly IControlComponentHolder _popupStates;
		private readonly IControlComponentHolder _shareStates;
		private readonly WidgetNode _shareNode;

		public ColoringAlbumPrizePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings)
			: base(rootNode, contentManager)
		{
			_popupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
			_shareStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("collect_share_cont");
			_shareNode = _rootNode.FindByIdAndVerify<WidgetNode>("cb_share");
			// The rewards component wraps the "round_reward_cont" node.
			AlbumRewardsComponent = _rootNode.FindAndWrapWithRewardsComponent("round_reward_cont");

			AbstractButtonNode btnCollect = _rootNode.FindById<AbstractButtonNode>("btn_collect");
			HandleCloseButton(btnCollect, Unit.Nothing);
			btnCollect.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

			IgnoreBackButton();
		}

		/// <summary>
		/// Callers read the share checkbox state from here after the popup closes.
		/// </summary>
		public bool IsShareChecked => _shareNode.Checked;

		public IRewardsComponent AlbumRewardsComponent { get; }

		public void SetShareVisibility(bool isVisible)
		{
			// "collect_share" shows the share row next to collect, while "collect" hides it.
			_shareStates.ToState(isVisible ? "collect_share" : "collect");
		}

		public Task HideAsync()
		{
			// Returns the "hide" state change so that a caller can wait for the animation to
			// finish.
			return _popupStates.ToStateAsync("hide");
		}

		protected override void OnShowing()
		{
			// Switches to "show" before the base showing logic runs.
			_popupStates.ToState("show");

			base.OnShowing();
		}
	}
}
