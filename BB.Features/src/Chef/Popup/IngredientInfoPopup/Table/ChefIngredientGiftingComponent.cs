/*
 * Shows the gifting area of an ingredient row and its info tooltip. SetData picks the no-gifting,
 * untradable or tradable display from the view model. The info button opens the tooltip and
 * subscribes to the input manager, and the next touch, wheel event or Back key hides it and
 * unsubscribes. Dispose detaches both handlers, so it is needed even if the tooltip never opened.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Features.Chef.Common.Indicators;
using BB.UI;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
	internal class ChefIngredientGiftingComponent : IChefIngredientGiftingComponent
	{
		private readonly InputManager _inputManager;
		private readonly TradingIndicator _trading;

		private readonly IControlComponentHolder _giftingStates;
		private readonly AbstractButtonNode _infoButton;
		private readonly IControlComponentHolder _tooltipStates;
		private readonly IControlComponentHolder _tierTypeStates;
		private readonly AbstractTextRendererNode _tooltipSendText;
		private readonly AbstractTextRendererNode _tooltipReceiveText;

		public ChefIngredientGiftingComponent(AbstractNode rootNode, InputManager inputManager)
		{
			_inputManager = inputManager;

			_infoButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("info_button");
			_infoButton.Clicked += OnInfoButtonClicked;
			_tooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("info_tooltip");
			_tooltipSendText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_send");
			_tooltipReceiveText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_receive");

			_tierTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tiers");

			_trading = new TradingIndicator(rootNode, "tradable");
			
			_giftingStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("gifting_states");
		}

		/// <summary>
		/// When gifting is on but the ingredient is not tradable, only the indicator changes, and
		/// the gifting, tier and tooltip states keep whatever an earlier model set. Example: a
		/// tradable, sending-only item with TierId 3 gives "send" and "type_3".
		/// </summary>
		public void SetData(ChefIngredientInfoPopupItemViewModel model)
		{
			if (model.SupportSendingGifts)
			{
				if (model.IngredientModel.IsTradable)
				{
					_trading.SetTradable(true);

					_giftingStates.ToState(model.SupportSendingGiftsExclusively ? "send" : "send_and_request");

					_tierTypeStates.ToState($"type_{model.TierId}");

					_tooltipSendText.SetText(model.GiftingLimitations.TooltipSendIngredientsBenefitText);
					_tooltipReceiveText.SetText(model.GiftingLimitations.TooltipReceiveIngredientsBenefitText);
				}
				else
				{
					_trading.SetTradable(false);
				}
			}
			else
			{
				_trading.SetNoGiftingState();
			}
		}

		public void ShowTooltip()
		{
			// Subscribing before showing means the next input event anywhere closes the tooltip;
			// HideTooltip detaches the handler again.
			_inputManager.PropagatingEvent += OnInputManagerPropagatingEvent;

			_tooltipStates.ToState("show_tooltip");
		}

		public void Dispose()
		{
			_infoButton.Clicked -= OnInfoButtonClicked;
			_inputManager.PropagatingEvent -= OnInputManagerPropagatingEvent;
		}

		private void HideTooltip()
		{
			_inputManager.PropagatingEvent -= OnInputManagerPropagatingEvent;

			_tooltipStates.ToState("hide_tooltip");
		}
		
		private void OnInfoButtonClicked()
		{
			ShowTooltip();
		}

		private void OnInputManagerPropagatingEvent(Event @event)
		{
			if (@event is TouchEvent touchEvent)
			{
				HideTooltip();

				// Only a closing touch that lands on the info button is accepted; touches
				// elsewhere still hide the tooltip but stay unaccepted.
				if (_infoButton.IsInPoint(touchEvent.Touch.Location))
				{
					touchEvent.Accept();
				}
			}
			else if (@event is WheelEvent) 
			{
				HideTooltip();
			} 
			else if (@event is KeyEvent keyEvent && keyEvent.KeyCode == Keys.Back) 
			{
				HideTooltip();
			}
		}
	}
}
