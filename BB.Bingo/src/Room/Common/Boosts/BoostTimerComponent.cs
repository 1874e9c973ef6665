/*
 * Adapts a scene container to IBoostTimerView by finding a text node and a state holder by id
 * once, in the constructor. It writes the remaining time as short text and switches the holder
 * among four named states. It also exposes the container's frame pulse.
 */
using BB.MonosyneExt;
using System;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Common.Boosts
{
	internal class BoostTimerComponent : IBoostTimerView
	{
		private readonly AbstractTextRendererNode _timerTextNode;
		private readonly IControlComponentHolder _timerStates;

		public BoostTimerComponent(ContainerNode rootNode)
		{
			_timerTextNode = rootNode.FindById<AbstractTextRendererNode>("timer_txt");
			_timerStates = rootNode.FindById<IControlComponentHolder>("boost_timer");

			FramePulse = rootNode.GetFramePulse();
		}

		public IFramePulse FramePulse { get; }

		public void SetTime(TimeSpan timeSpan)
		{
			_timerTextNode.SetText(timeSpan.ToShortDescriptionString());
		}

		/// <summary>
		/// BingoRoomBoostHolder uses "expire" and "activate" from its change handlers, and
		/// "expired" and "activated" when a view is first attached.
		/// </summary>
		public void SetExpireState()
		{
			_timerStates.ToState("expire");
		}
		public void SetExpiredState()
		{
			_timerStates.ToState("expired");
		}
		public void SetActivatedState()
		{
			_timerStates.ToState("activated");
		}
		public void SetActivateState()
		{
			_timerStates.ToState("activate");
		}
	}
}
