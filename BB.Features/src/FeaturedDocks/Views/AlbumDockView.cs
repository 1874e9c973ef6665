/*
 * Album dock view that drives two state holders found by id: an expiry holder (default, timer,
 * badge) and a new-counter banner (default, show). A CountdownBehavior reports back to this view:
 * start switches to the timer state, each update writes the label and remaining time, and the end
 * shows the expired badge. Disposing the view disposes the countdown.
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
	internal class AlbumDockView : UiControl, IAlbumDockView, ICountdownView
	{
		#region Variables

		private const string Expires = "EXPIRES";

		private const string ExpiresIn = "EXPIRES IN";

		private readonly IControlComponentHolder _expiredHolder;
		private readonly AbstractTextRendererNode _expiresTextNode;
		private readonly AbstractTextRendererNode _timerTextNode;

		private readonly IControlComponentHolder _newCounterHolder;
		private readonly AbstractTextRendererNode _newCounterTextNode;

		private readonly CountdownBehavior _countdownBehavior;

		#endregion

		public AlbumDockView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_expiredHolder = rootNode.FindById<IControlComponentHolder>("expired_asset");
			_expiresTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_expires");
			_timerTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_time");
			_newCounterHolder = rootNode.FindById<IControlComponentHolder>("banner_new_counter");
			_newCounterTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_counter");

			_countdownBehavior = new CountdownBehavior(rootNode.GetFramePulse(), this, 1000, 1000);
		}

		#region Implementation of IAlbumDockView

		public void AsExpired()
		{
			_expiredHolder.ToState("badge");
		}

		public void AsExpiredIn(DateTime time)
		{
			_countdownBehavior.Start(time);
		}

		public void AsNewCounter(int amount)
		{
			// Zero or a negative amount hides the banner. For example, 3 shows the banner with the
			// text "3".
			if (amount > 0)
			{

				_newCounterHolder.ToState("show");
				_newCounterTextNode.SetText(amount.ToString());
			}
			else
			{
				_newCounterHolder.ToState("default");
			}
		}

		/// <summary>
		/// Only the two holders return to default. A countdown that is already running is not
		/// stopped here.
		/// </summary>
		public void Reset()
		{
			_expiredHolder.ToState("default");
			_newCounterHolder.ToState("default");
		}

		#endregion

		#region Implementation of ICountdownView

		public void OnStarted()
		{
			_expiredHolder.ToState("timer");
		}

		public void OnUpdated(TimeSpan timeSpan)
		{
			// The label depends on whole days left. For example, 2 days 3 hours gives "EXPIRES",
			// while 5 hours gives "EXPIRES IN".
			_expiresTextNode.SetText(timeSpan.Days > 0 ? Expires : ExpiresIn);
			_timerTextNode.SetText(timeSpan.ToDateOrCountdown());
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
