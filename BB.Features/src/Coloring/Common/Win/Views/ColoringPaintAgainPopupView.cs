/*
 * Popup that offers to paint again, with a single OK button that closes it with Unit.Nothing. The
 * constructor verifies that the button exists. The button also answers the Enter key when the
 * keyboard settings allow it, and the back button is ignored. Showing and hiding run through the
 * "popup_states" holder, switching to "show" before the base showing logic.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;

namespace BB.Features.Coloring.Common.Win.Views
{
	internal class ColoringPaintAgainPopupView : Popup<Unit>, IColoringPaintAgainPopupView
	{
		private readonly IControlComponentHolder _popupStates;

		public ColoringPaintAgainPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings)
			: base(rootNode, contentManager)
		{
			_popupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

			AbstractButtonNode btnStart = _rootNode.FindById<AbstractButtonNode>("btn_ok");
			HandleCloseButton(btnStart.VerifyElementNotNull("btn_ok"), Unit.Nothing);
			btnStart.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

			IgnoreBackButton();
		}

		public Task HideAsync()
		{
			// Returns the "hide" state change so that a caller can wait for the animation to
			// finish.
			return _popupStates.ToStateAsync("hide");
		}

		protected override void OnShowing()
		{
			_popupStates.ToState("show");

			base.OnShowing();
		}
	}
}
