/*
 * Popup shown when a drawing is completed. It hosts the finished drawing view, the drawing rewards
 * and an optional share checkbox. The collect button closes it with Unit.Nothing and also answers
 * the Enter key when the keyboard settings allow it, and the back button is ignored. Showing and
 * hiding run through the "popup_states" holder.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Common.Extension;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;

namespace BB.Features.Coloring.Common.Win.Views
{
	internal class ColoringDrawingCompletedPopupView : Popup<Unit>, IColoringDrawingCompletedPopupView
	{
		private readonly IControlComponentHolder _popupStates;
		private readonly IControlComponentHolder _shareStates;
		private readonly ContainerNode _drawingPlaceholder;
		private readonly WidgetNode _shareNode;

		public ColoringDrawingCompletedPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings)
			: base(rootNode, contentManager)
		{
			_popupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
			_shareStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("collect_share_cont");
			_drawingPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("drawing_ph");
			_shareNode = _rootNode.FindByIdAndVerify<WidgetNode>("cb_share");
			// The rewards component wraps the "rewards_states" node.
			DrawingRewardsComponent = _rootNode.FindAndWrapWithRewardsComponent("rewards_states");

			AbstractButtonNode btnCollect = _rootNode.FindById<AbstractButtonNode>("btn_collect");
			HandleCloseButton(btnCollect, Unit.Nothing);
			btnCollect.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

			IgnoreBackButton();
		}

		public bool IsShareChecked => _shareNode.Checked;

		public IRewardsComponent DrawingRewardsComponent { get; }

		public void SetDrawingView(IColoringDrawingView drawingView)
		{
			// The drawing is scaled UniformToFill, so it covers the whole placeholder while
			// keeping its proportions.
			_drawingPlaceholder.AddWithScaling(drawingView, StretchMode.UniformToFill);
		}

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

		protected override async void OnShowing()
		{
			// Unlike the other coloring popups, the base showing logic runs first and the "show"
			// transition starts afterwards. Because the method is async void, nothing waits for
			// that transition.
			base.OnShowing();

			await _popupStates.ToStateAsync("show");
		}
	}
}
