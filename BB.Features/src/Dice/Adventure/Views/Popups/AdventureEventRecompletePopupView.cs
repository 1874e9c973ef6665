/*
 * Popup for an adventure event that is completed again. It has no result value, closes through its
 * OK button, and can play a "hide" animation on the "recomplete" holder.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Dice.Adventure.Views.Popups
{
	internal class AdventureEventRecompletePopupView : Popup<Unit>, IAdventureEventRecompletePopupView
	{
		private readonly IControlComponentHolder _popupStates;

		public AdventureEventRecompletePopupView(
			ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings )
			: base( rootNode, contentManager )
		{
			_popupStates = rootNode.FindById<IControlComponentHolder>("recomplete");
			var okButton = rootNode.FindById<AbstractButtonNode>( "button_ok" );
			HandleCloseButton( okButton );
			// Enter is bound only when keyboardSettings.HandleEnterKey is true.
			okButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
		}
		
		public Task HideAsync()
		{
			return _popupStates.ToStateAsync( "hide" );
		}
	}
}
