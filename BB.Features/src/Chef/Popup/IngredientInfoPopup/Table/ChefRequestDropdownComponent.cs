/*
 * Opens a request board from a checkbox button and closes it on the next touch outside the button
 * area. Opening subscribes to the input manager. Collapse unsubscribes, hides the board, clears
 * the flag and raises Collapsed, and Dispose removes the subscription.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
	internal class ChefRequestDropdownComponent : IChefRequestDropdownComponent
	{
		public event Action Collapsed = () => { };

		private readonly InputManager _inputManager;
		private readonly IControlComponentHolder _requestBoardStates;
		private readonly AbstractButtonNode _requestButton;
		private readonly AbstractButtonNode _buttonsArea;
		
		/// <summary>
		/// Guards against subscribing twice while the board is open.
		/// </summary>
		private bool _isRequestBoardShown;

		public ChefRequestDropdownComponent(ContainerNode rootNode, InputManager inputManager)
		{
			_inputManager = inputManager;
			_requestBoardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("request_board");
			_buttonsArea = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_click");
			_requestButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("cbox_request");
			_requestButton.Clicked += OnRequestBoxButtonClicked;
		}

		public void Collapse()
		{
			_inputManager.PropagatingEvent -= OnRequestPropagatingEvent;
			
			_requestBoardStates.ToState("hide");
			_isRequestBoardShown = false;

			// Collapsed is raised on every call, even when the board was already hidden.
			Collapsed();
		}

		public void Dispose()
		{
			_inputManager.PropagatingEvent -= OnRequestPropagatingEvent;
		}

		private void OnRequestPropagatingEvent(Event @event)
		{
			// Non-touch events and touches inside the btn_click area leave the board open.
			if (!(@event is TouchEvent touchEvent) || _buttonsArea.IsInPoint(touchEvent.Touch.Location))
			{
				return;
			}
			// A touch on the checkbox itself is accepted and then closes the board.
			if (_requestButton.IsInPoint(touchEvent.Touch.Location))
			{
				touchEvent.Accept();
			}
			
			Collapse();
		}
		
		private void OnRequestBoxButtonClicked()
		{
			if (!_isRequestBoardShown)
			{
				_requestBoardStates.ToState("show");
				_isRequestBoardShown = true;
				_inputManager.PropagatingEvent += OnRequestPropagatingEvent;
			}
		}
	}
}
