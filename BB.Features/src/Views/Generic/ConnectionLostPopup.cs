/*
 * Shows the lost-connection popup and resolves to the BehaviorAfterConnectionLostAction the player
 * picks. The message and button nodes are found by id in InitializeComponents and then used by the
 * constructor and the With methods. Each With method returns the same popup, so a caller can set
 * close-button visibility and the main button's wording in one chain.
 */
#pragma warning disable 649
#pragma warning disable 169

using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.Features.Utils;
using BB.UI;
using BB.UI.Controls;
using BB.MonosyneExt;
using PackageAttributes;

namespace BB.Features.Views.Generic
{
	/// <summary>
	/// The lost-connection popup: the oops scene of <see cref="DisconnectPopup"/>, whose main button
	/// reads "try again" or "continue" and reconnects, and whose support button asks for support.
	/// Closing it (when the close button is shown) gives no result.
	/// </summary>
	[SceneResource("builtin/features/popups/shared/oops", "scene.object")]
	public class ConnectionLostPopup : PopupWithFrame<BehaviorAfterConnectionLostAction>, IConnectionLostPopup
	{
		ControlNode _text_cont;

		MultilineBitmapTextNode _error_txt;

		ButtonNode _try_again_bbtn;

		ButtonNode _support_bbtn;

		public ConnectionLostPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, IPopupKeyboardSettings keyboardSettings)
			: base(rootNode, contentManager, uiFactory)
		{
			Title = "Oops!";
			_error_txt.SetText("There was a problem with your connection to our servers.");

			// Pairs each button with the result it stands for, so pressing it closes the popup
			// with that value.
			HandleCloseButton(_try_again_bbtn, BehaviorAfterConnectionLostAction.Reconnect);
			HandleCloseButton(_support_bbtn, BehaviorAfterConnectionLostAction.Support);
			// Enter is wired only to the main button, and only when the keyboard settings ask for
			// it.
			_try_again_bbtn.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
		}

		public IConnectionLostPopup WithConfiguration(bool hideCloseButton)
		{
			// True hides the close button and false shows it, so every call sets the visibility
			// explicitly.
			if (hideCloseButton)
			{
				HideCloseButton();
			}
			else
			{
				ShowCloseButton();
			}

			return this;
		}

		public IConnectionLostPopup WithTryAgain()
		{
			// The event goes to text_cont inside the try-again button, so only that button's label
			// state changes.
			_text_cont.StateMachine.SendEvent("try_again");
			return this;
		}

		public IConnectionLostPopup WithContinue()
		{
			_text_cont.StateMachine.SendEvent("continue");
			return this;
		}

		protected override void InitializeComponents()
		{
			this._error_txt = _rootNode.FindById<MultilineBitmapTextNode>("error_txt");
			this._try_again_bbtn = _rootNode.FindById<ButtonNode>("try_again_bbtn");
			this._support_bbtn = _rootNode.FindById<ButtonNode>("support_bbtn");
			// text_cont is searched inside the try-again button rather than the root, so that
			// button must be found first.
			this._text_cont = _try_again_bbtn.FindById<ControlNode>("text_cont");
			base.InitializeComponents();
		}
	}
}
