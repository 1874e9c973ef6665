/*
 * Blast dock view with one timer state holder (default, timer, badge), a time text and a picks
 * count text, all found by id. Its CountdownBehavior reports back to this view: start shows the
 * timer state, each update writes the remaining time as days left or a countdown, and the end
 * shows the expired badge.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using BB.Features.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views
{
	internal class BlastDockView : UiControl, IBlastDockView, ICountdownView
	{
		#region Variables

		private readonly IControlComponentHolder _timerState;
		private readonly AbstractTextRendererNode _timerTextNode;
		private readonly AbstractTextRendererNode _countPicksTextNode;
		private readonly CountdownBehavior _countdownBehavior;

		#endregion

		public BlastDockView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_timerState = rootNode.FindById<IControlComponentHolder>("expired_asset");
			_timerTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_time");
			_countPicksTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_extra_picks");

			_countdownBehavior = new CountdownBehavior(rootNode.GetFramePulse(), this, 1000, 1000);
		}

		#region Implementation of IBlastDockView

		public void AsExpired()
		{
			_timerState.ToState("badge");
		}

		public void AsExpiredIn(DateTime time)
		{
			_countdownBehavior.Start(time);
		}

		/// <summary>
		/// Any amount, including zero, is written with comma separators, and no state holder
		/// changes.
		/// </summary>
		public void AsNewCounter(int amount)
		{
			_countPicksTextNode.SetText(amount.ToCommaSeparatedString());
		}

		/// <summary>
		/// Only the timer holder returns to default. The picks text keeps its last value until the
		/// next NewCounter badge.
		/// </summary>
		public void Reset()
		{
			_timerState.ToState("default");
		}

		#endregion

		#region Implementation of ICountdownView

		public void OnStarted()
		{
			_timerState.ToState("timer");
		}

		public void OnUpdated(TimeSpan timeSpan)
		{
			_timerTextNode.SetText(timeSpan.ToDaysLeftOrCountdown());
		}

		public void OnEnded() => AsExpired();

		#endregion
		
		protected override void OnDispose()
		{
			_countdownBehavior.Dispose();
			base.OnDispose();
		}
	}
}
