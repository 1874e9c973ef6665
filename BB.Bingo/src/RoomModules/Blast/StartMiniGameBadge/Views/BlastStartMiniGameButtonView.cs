/*
 * Button view for the badge. It finds its timer state holder, time text, extra-pick text and
 * button nodes by id, and forwards button clicks through Clicked. A CountdownBehavior driven by
 * the node's frame pulse reports back through the ICountdownView methods to switch states and
 * rewrite the time.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.V3;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Blast.StartMiniGameBadge.Views
{
	internal class BlastStartMiniGameButtonView : UiControl, IBlastStartMiniGameButtonView, ICountdownView
	{
		private readonly IControlComponentHolder _timerStates;
		private readonly AbstractTextRendererNode _timerTextNode;
		private readonly AbstractTextRendererNode _countPicksTextNode;
		private readonly CountdownBehavior _countdownBehavior;

		/// <summary>
		/// The empty default handler lets the forwarded click be invoked with no subscribers.
		/// </summary>
		public event Action Clicked = () => { };

		public BlastStartMiniGameButtonView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			// This holder switches between the "timer" and "badge" states as the countdown starts
			// and ends.
			_timerStates = rootNode.FindById<IControlComponentHolder>("expired_asset");
			_timerTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_time");
			_countPicksTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_extra_picks");
			_countdownBehavior = new CountdownBehavior(rootNode.GetFramePulse(), this);
			
			AbstractButtonNode minigameButton  = rootNode.FindById<AbstractButtonNode>("minigame_btn");
			minigameButton.Clicked += () => Clicked();

		}

		public void SetExtraPicks(int extraPicks)
		{
			// The count is shown with comma separators.
			_countPicksTextNode.SetText(extraPicks.ToCommaSeparatedString());
		}
		
		public void StartTimer(DateTime expirationDate)
		{
			_countdownBehavior.Start(expirationDate);
		}

		public void OnStarted()
		{
			_timerStates.ToState("timer");
		}

		public void OnUpdated(TimeSpan timeSpan)
		{
			// Each update rewrites the text with the remaining time formatted as major and minor
			// units.
			string localizedTime = TimeFormatter.ToMajorAndMinorDescriptionString(timeSpan);
			_timerTextNode.SetText(localizedTime);
		}

		public void OnEnded()
		{
			_timerStates.ToState("badge");
		}
		
		protected override void OnDispose()
		{
			// The countdown created in the constructor belongs to this view and is disposed before
			// the base teardown.
			_countdownBehavior.Dispose();
			base.OnDispose();
		}
	}
}
