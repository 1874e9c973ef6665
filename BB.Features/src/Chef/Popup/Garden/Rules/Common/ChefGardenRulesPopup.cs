/*
 * A rules popup view with three ways to close: the close button, the confirm button and the back
 * button. Each ends the popup with its own close result. Show and hide animations run by switching
 * the "popup_states" holder to its "show" or "hide" state; the command's showing behavior calls
 * ShowAsync and HideAsync.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Garden.Rules.Common {
	internal class ChefGardenRulesPopup : Popup<ChefGardenRulesPopupCloseResult>, IChefGardenRulesPopup {
		private readonly IControlComponentHolder _states;

		public ChefGardenRulesPopup(ContainerNode rootNode, IHierarchicContentManager contentManager,
			IPopupKeyboardSettings keyboardSettings)
			: base(rootNode, contentManager) {
			_states = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
			this.HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"),
				ChefGardenRulesPopupCloseResult.CloseButtonClicked);

			var confirmButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn");
			this.HandleCloseButton(confirmButton, ChefGardenRulesPopupCloseResult.ConfirmButtonClicked);
			// Enter acts as the confirm button only when the keyboard settings enable it.
			confirmButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
		}

		public Task ShowAsync() {
			return _states.ToStateAsync("show");
		}

		public Task HideAsync() {
			return _states.ToStateAsync("hide");
		}

		/// <summary>
		/// Closing with BackButtonClicked and returning Consumed keeps the back press from reaching
		/// anything behind the popup.
		/// </summary>
		protected override CancelResult OnBackButton() {
			DoClose(ChefGardenRulesPopupCloseResult.BackButtonClicked);
			return CancelResult.Consumed;
		}
	}
}
