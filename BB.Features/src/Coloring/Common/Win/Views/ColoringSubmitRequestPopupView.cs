/*
 * Popup asking whether to submit, with two close buttons. "btn_no_thanks" goes through the
 * HandleCloseButton overload with no result value, while "btn_submit" passes Unit.Nothing and is
 * the only one that gets the Enter key handler. The back button is ignored, and showing and hiding
 * run through the "popup_states" holder.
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
	internal class ColoringSubmitRequestPopupView : Popup<Unit>, IColoringSubmitRequestPopupView
	{
		private readonly IControlComponentHolder _popupStates;

		public ColoringSubmitRequestPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings)
			: base(rootNode, contentManager)
		{
			_popupStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

			HandleCloseButton(_rootNode.FindById<AbstractButtonNode>("btn_no_thanks"));

			AbstractButtonNode btnSubmit = _rootNode.FindById<AbstractButtonNode>("btn_submit");
			HandleCloseButton(btnSubmit, Unit.Nothing);
			btnSubmit.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

			IgnoreBackButton();
		}

		public Task HideAsync()
		{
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
