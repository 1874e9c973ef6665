/*
 * Popup shown when the adventure event is complete. It exposes the event rewards placeholder and
 * closes through its collect button. It can play a hide animation on the "event_complete" holder.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Common.Extension;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Utils;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Dice.Adventure.Views.Popups
{
	internal class AdventureEventCompletePopupView : ShareablePopupView, IAdventureEventCompletePopupView
	{
		private readonly IControlComponentHolder _popupStates;

		public AdventureEventCompletePopupView(
			ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings )
			: base( rootNode, contentManager )
		{
			_popupStates = rootNode.FindById<IControlComponentHolder>("event_complete");
			RewardsComponent = rootNode.FindAndWrapWithRewardsComponent( "event_rewards_ph" );
			var collectButton = rootNode.FindById<AbstractButtonNode>( "btn_collect" );
			// The collect button is also the popup's close button.
			HandleCloseButton( collectButton );
			// Enter triggers the button only when the keyboard settings enable HandleEnterKey.
			collectButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
		}

		public IRewardsComponent RewardsComponent { get; }

		/// <summary>
		/// Returns the task for the "hide" state.
		/// </summary>
		public Task HideAsync()
		{
			return _popupStates.ToStateAsync( "hide" );
		}
	}
}
