/*
 * Popup with a bool result: the base class's HandleCloseButton gets the close button with false
 * and the next button with true, and the next button can also respond to Enter when the keyboard
 * settings ask for it. Callers choose the label of the single action button by calling AsInfo or
 * AsGoToLobby.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils;
using BB.MonosyneExt;
using ContentSystem;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.Announcements.StartCooking
{
	internal class ChefStartCookingPopup : Popup<bool>, IChefStartCookingPopup, IContentViewWithResult<bool>, IContentView, IDisposableOwner, System.IDisposable, ICancallable
	{
		private const string GoToLobbyText = "GO TO LOBBY";
		private const string InfoText = "OK";

		public ChefStartCookingPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
		{
			ButtonNode closeButton = rootNode.FindById<ButtonNode>("close_btn");
			HandleCloseButton(closeButton, false);

			ButtonNode nextButton = rootNode.FindById<ButtonNode>("btn_next");
			HandleCloseButton(nextButton, true);
			nextButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
		}

		public void AsInfo()
		{
			SetButtonText(InfoText);
		}

		public void AsGoToLobby()
		{
			SetButtonText(GoToLobbyText);
		}

		/// <summary>
		/// Both labels go into the same tf_go text node, so whichever of AsInfo or AsGoToLobby runs
		/// last decides the text.
		/// </summary>
		private void SetButtonText(string text)
		{
			AbstractTextRendererNode textNode = base.Content.FindById<AbstractTextRendererNode>("tf_go");
			textNode.SetText(text);
		}
	}
}
