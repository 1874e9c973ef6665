/*
 * HUD gift button that shows how many gifts are waiting and a countdown to the next one. SetCount
 * switches the button between its up1 look with no amount and its up2 look with a visible amount.
 * SetCountdown starts a Countdown driven by the timer node's frame pulse, whose Updated ticks
 * rewrite the timer text and whose Stopped event hides the timer. Clicks on the gifts button are
 * forwarded through the Clicked event.
 */
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using System;

namespace BB.Features.GiftCenter.Views
{
    [SceneResource("builtin/hud/gifts", "scene@.object")]
	public class GiftIconView : UiControl, IGiftIcon
	{
		[NotNull]
		private readonly ICountdown _countdown;

		/// <summary>
		/// Counts above this are shown as "99+".
		/// </summary>
		private const int MaxVisibleValue = 99;

		private ButtonNode _gifts;
		private ControlNode _timer;
		private SoundNode _mc_sfxButtonSound;
		private ControlNode _amount_cont;
		private BitmapTextNode _timer_tf;
		private LinearLayoutGroupNode _amount;
		private SpriteLayoutElementNode _bg_normal;

		private BitmapTextNode _gifts_amount;

		public event Action Clicked = () =>
		{
		};

		/// <summary>
		/// InitializeComponents must have set the node fields before this body, which uses _gifts
		/// and _timer; the button starts in up1, the same look SetCount uses for zero gifts.
		/// </summary>
		public GiftIconView([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			Gifts_Up1();
			_gifts.Clicked += () =>
			{
				Clicked();
			};

			_countdown = new Countdown(_timer.FramePulse);
			_countdown.Stopped += CountdownOnStopped;
			_countdown.Updated += CountdownOnUpdated;
		}

		/// <summary>
		/// Zero shows the empty look; any other value, negatives included, shows the amount. For
		/// 150 the text is "99+", for 7 it is "7".
		/// </summary>
		public void SetCount(int count)
		{
			if (count == 0)
			{
				Gifts_Up1();
				Amount_cont_Empty();
			}
			else
			{
				Gifts_Up2();
				Amount_cont_Show();
				_gifts_amount.SetText(count > MaxVisibleValue ? $"{MaxVisibleValue}+" : count.ToString());
			}
		}

		/// <summary>
		/// Starts the countdown toward nextGiftTime, then shows the timer; HideCountdown pauses the
		/// countdown instead and hides the timer itself.
		/// </summary>
		public void SetCountdown(DateTime nextGiftTime)
		{
			_countdown.Start(nextGiftTime);
			Timer_Show();
		}

		public void HideCountdown()
		{
			_countdown.Pause();
			Timer_Hide();
		}

		/// <summary>
		/// The countdown holds these handlers, so they are removed before base disposal to keep its
		/// ticks from reaching a disposed view.
		/// </summary>
		protected override void OnDispose()
		{
			_countdown.Stopped -= CountdownOnStopped;
			_countdown.Updated -= CountdownOnUpdated;
			base.OnDispose();
		}

		/// <summary>
		/// Hours appear only when the Hours component is above zero, and each part is padded to two
		/// digits: 1h 5m 7s gives "01:05:07", 5m 7s gives "05:07".
		/// </summary>
		private void CountdownOnUpdated(TimeSpan timeSpan)
		{
			string text = string.Empty;
			if (timeSpan.Hours > 0)
			{
				text += string.Format("{0:00}:", timeSpan.Hours);
			}

			text += string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
			_timer_tf.ChangeText(text);
		}

		private void CountdownOnStopped(TimeSpan timeSpan)
		{
			Timer_Hide();
		}

		private void Gifts_Default()
		{
			_gifts.StateMachine.SendEvent("default");
		}

		private System.Threading.Tasks.Task Gifts_Default_Async()
		{
			return SendEventAsync(_gifts, "default");
		}

		private void Gifts_Up1()
		{
			_gifts.StateMachine.SendEvent("up1");
		}

		private System.Threading.Tasks.Task Gifts_Up1_Async()
		{
			return SendEventAsync(_gifts, "up1");
		}

		private void Gifts_Up2()
		{
			_gifts.StateMachine.SendEvent("up2");
		}

		private System.Threading.Tasks.Task Gifts_Up2_Async()
		{
			return SendEventAsync(_gifts, "up2");
		}

		private void Timer_Hide()
		{
			_timer.StateMachine.SendEvent("hide");
		}

		private System.Threading.Tasks.Task Timer_Hide_Async()
		{
			return SendEventAsync(_timer, "hide");
		}

		private void Timer_Show()
		{
			_timer.StateMachine.SendEvent("show");
		}

		private System.Threading.Tasks.Task Timer_Show_Async()
		{
			return SendEventAsync(_timer, "show");
		}

		private void Amount_cont_Empty()
		{
			_amount_cont.StateMachine.SendEvent("empty");
		}

		private System.Threading.Tasks.Task Amount_cont_Empty_Async()
		{
			return SendEventAsync(_amount_cont, "empty");
		}

		private void Amount_cont_Show()
		{
			_amount_cont.StateMachine.SendEvent("show");
		}

		private System.Threading.Tasks.Task Amount_cont_Show_Async()
		{
			return SendEventAsync(_amount_cont, "show");
		}

		protected override void InitializeComponents()
		{
			_gifts = _rootNode.FindById<ButtonNode>("gifts");
			_timer = _gifts.FindById<ControlNode>("timer");
			_mc_sfxButtonSound = _gifts.FindById<SoundNode>("mc_sfxButtonSound");
			_amount_cont = _gifts.FindById<ControlNode>("amount_cont");
			_timer_tf = _timer.FindById<BitmapTextNode>("timer_tf");
			_amount = _amount_cont.FindById<LinearLayoutGroupNode>("amount");
			_bg_normal = _amount.FindById<SpriteLayoutElementNode>("bg_normal");
			_gifts_amount = _amount.FindById<BitmapTextNode>("gifts_amount");
			base.InitializeComponents();
		}
	}
}
