/*
 * Runs the chat plug-in inside a bingo room. On start it builds a RoomInfo from the session and
 * keeps its player count current. When the room basis is activated, it creates a
 * ChatPanelController in the layout's "chat" node. Chat open and close events toggle the room
 * layout and bubble requests to hide or show the top panel. OnStart must run before activation,
 * because the panel parameters take _roomInfo.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.City.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomModules.Chat.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chat;
using BB.Features.Chat.Events;
using BB.Features.Chat.Messenger;
using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomModules.Chat
{
	internal class ChatModuleController : ModuleControllerBase
	{
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
		private readonly IBingoSession _bingoSession;
		private readonly BingoEventAggregator _bingoEventAggregator;
		/// <summary>
		/// Created in OnStart and handed to the chat panel; later player-count changes are written
		/// into this same instance.
		/// </summary>
		private RoomInfo _roomInfo;

		public ChatModuleController(
			ICreateControllerCommand createControllerCommand, 
			IBingoRoomLayoutView bingoRoomLayoutView,
			IBingoSession bingoSession, 
			BingoEventAggregator bingoEventAggregator)
		{
			_createControllerCommand = createControllerCommand;
			_bingoRoomLayoutView = bingoRoomLayoutView;
			_bingoSession = bingoSession;
			_bingoEventAggregator = bingoEventAggregator;
		}

		protected override void OnInitialize()
		{
		}

		protected override void OnStart()
		{
			_roomInfo = new RoomInfo(_bingoSession.Room.RoomId, _bingoSession.Room.RoomName, _bingoSession.Room.GameId);
			_bingoEventAggregator.Room.BingoRoundStatistic.PlayersCountChanged.SubscribeWithReplay(OnPlayersCountChanged);
		}

		protected override void OnStop()
		{
			// Pairs with the subscription in OnStart, so the player count stops updating once the
			// controller stops.
			_bingoEventAggregator.Room.BingoRoundStatistic.PlayersCountChanged.Unsubscribe(OnPlayersCountChanged);
		}

		protected override void OnDispose()
		{
		}

		protected override bool HandleEvent(IEvent e)
		{
			if (e is RoomBasisWasActivated)
			{
				ActivateChat();
				return true;
			}

			if (e is ChatEvent)
				return HandleChatEvent(e);
			return base.HandleEvent(e);
		}

		private bool HandleChatEvent(IEvent e)
		{
			// Matches by reference against the shared Open and Close instances; any other
			// ChatEvent returns false without reaching the base handler.
			if (e == ChatEvent.Open)
			{
				SetRoomLayoutVisibility(false);
				return true;
			}
			if (e == ChatEvent.Close)
			{
				SetRoomLayoutVisibility(true);
				return true;
			}

			return false;
		}

		private void SetRoomLayoutVisibility(bool visible)
		{
			// Opening the chat hides the room content and bubbles a hide-top-panel request;
			// closing restores both.
			_bingoRoomLayoutView.Content.Visible = visible;

			IEvent requestTopPanelVisibilityChangedEvent = visible
				? (IEvent) BingoRequestShowTopPanelEvent.Default
				: BingoRequestHideTopPanelEvent.Default;
			DispatchBubblingEvent(requestTopPanelVisibilityChangedEvent);
		}

		private void ActivateChat()
		{
			var parameters = new ChatPanelController.Parameters(_roomInfo,
				new[]
				{
					new InitialMessage("Room", _bingoSession.Room.RoomName)
				},
				_bingoSession.City.Id);
			var node = _bingoRoomLayoutView.GetNode<Monosyne.Scene.V3.ContainerNode>("chat");
			_createControllerCommand.CreateAndAddController<ChatPanelController, ChatPanelController.Parameters>(this, parameters, 
				null, ViewContext, node, null);
		}

		private void OnPlayersCountChanged(int i)
		{
			_roomInfo.PlayersCount = i;
		}
	}
}
