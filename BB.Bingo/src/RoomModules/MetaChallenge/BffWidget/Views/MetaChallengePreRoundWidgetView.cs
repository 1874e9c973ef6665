/*
 * Widget view with a clickable badge and an expiration timer. The node with id "badge" is looked
 * up twice: once as a state holder for show and hide, and once as a button whose clicks raise
 * Clicked. A Countdown driven by the node's frame pulse runs the timer. Each update switches the
 * timer to its "timer" state and shows the remaining time, and stopping switches it to "expired".
 */
using System;
using BB.MonosyneExt.Utils;
using BB.Utils;
using BB.Features.Utils;
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.MetaChallenge.BffWidget.Views
{
	internal class MetaChallengePreRoundWidgetView : UiControl, IMetaChallengePreRoundWidgetView
	{
		private readonly IControlComponentHolder _badgeControl;
		private readonly IControlComponentHolder _timerControl;
		private readonly AbstractTextRendererNode _timerText;
		private readonly Countdown _countdown;

		/// <summary>
		/// Starts with an empty handler, so raising it needs no null check even when nobody has
		/// subscribed.
		/// </summary>
		public event Action Clicked = () => { };

		public MetaChallengePreRoundWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
			base(rootNode, contentManager)
		{
			_badgeControl = rootNode.FindById<IControlComponentHolder>("badge");
			ButtonNode badgeButton = rootNode.FindById<ButtonNode>("badge");
			badgeButton.Clicked += () => Clicked();

			_timerControl = rootNode.FindById<IControlComponentHolder>("timer");
			_timerText = rootNode.FindById<AbstractTextRendererNode>("tf_time");

			_countdown = new Countdown(rootNode.GetFramePulse());
			_countdown.Updated += CountdownOnUpdated;
			_countdown.Stopped += CountdownOnStopped;
		}

		public void Show()
		{
			_badgeControl.ToState("show");
		}

		public void Hide()
		{
			_badgeControl.ToState("hide");
		}

		/// <summary>
		/// Stopping first means a repeated call restarts the countdown toward the new time instead
		/// of leaving the old target running.
		/// </summary>
		public void SetExpiration(DateTime expirationTime)
		{
			_countdown.Stop();
			_countdown.Start(expirationTime);
		}

		protected override void OnDispose()
		{
			_countdown.Updated -= CountdownOnUpdated;
			_countdown.Stopped -= CountdownOnStopped;
			_countdown.Dispose();
			base.OnDispose();
		}

		private void CountdownOnUpdated(TimeSpan timeSpan)
		{
			_timerControl.ToState("timer");
			_timerText.ChangeText(timeSpan.ToDaysLeftOrCountdown());
		}

		private void CountdownOnStopped(TimeSpan _)
		{
			_timerControl.ToState("expired");
		}
	}
}
