/*
 * Shows a tutorial popup that closes with Unit.Nothing when ok_btn is pressed, and on Enter as
 * well when the keyboard settings ask for it. On showing, it plays the show state on the
 * tutorial_popup node. SetRequiredCollectedItemsCount writes the required item count into two text
 * fields.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
	internal class CatchAndFireTutorialPopupView : Popup<Unit>, ICatchAndFireTutorialPopupView
	{
		private readonly IControlComponentHolder _popupStates;
		private readonly AbstractTextRendererNode _requiredCollectedItemsCountTextNode;
		private readonly AbstractTextRendererNode _requiredCollectedItemsCountIconTextNode;

		public CatchAndFireTutorialPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
		{
			_popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tutorial_popup");
			_requiredCollectedItemsCountTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("text_amount_tf");
			_requiredCollectedItemsCountIconTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("icon_amount_tf");

			var closeBtn = _rootNode.FindById<AbstractButtonNode>("ok_btn");
			HandleCloseButton(closeBtn, Unit.Nothing);
			closeBtn.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
		}

		protected override void OnShowing()
		{
			// The base showing logic runs first, and then the popup's own show state.
			base.OnShowing();
			_popupStates.ToState("show");
		}

		public void SetRequiredCollectedItemsCount(int count)
		{
			_requiredCollectedItemsCountTextNode.SetText(count.ToString());
			// The icon label gets an x prefix, so a count of 5 shows 5 in the text and x5 by the
			// icon.
			_requiredCollectedItemsCountIconTextNode.SetText("x"+ count.ToString());
		}
	}
}
