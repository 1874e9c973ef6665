/*
 * Drives a slide-out notification widget. SetData fills in the text, the icon state and the hold
 * time, and ShowAsync plays the open animation, waits for the hold time, then plays the close
 * animation. The value of a progress bar node carries the slide position, so both animations
 * interpolate it. Clicking the slide-out button cancels the shared token, which cuts the open or
 * hold phase short without an exception. The close phase ignores that token and always runs,
 * starting from wherever the progress stands.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;
using static Core.Utils.TaskUtils;

namespace BB.Features.InGameNotifications.Views
{
	[SceneResource("builtin/hud/slideout_notification", "slideout_notification.object")]
	public class InGameNotificationView : UiControl, IInGameNotificationView
	{
		/// <summary>
		/// This is the time for a full open from Min to Max; the close time scales with how far the
		/// bar has opened.
		/// </summary>
		private const float OpenAnimationDurationMs = 400.0f;
		private const float CloseAnimationDurationMs = 400.0f;
		
		/// <summary>
		/// It is cancelled by a click on the button, and ShowAsync reads its token once per show.
		/// </summary>
		private readonly RepeatableCancellationTokenSource _cancellationTokenSource;
		private int _durationMs;

		public InGameNotificationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_cancellationTokenSource = new RepeatableCancellationTokenSource();
			// Clicks are routed to HideNotification for the whole life of the view.
			_slideout_btn.Clicked += OnClicked;
		}

		/// <summary>
		/// Call this before ShowAsync, because the hold phase uses the duration stored here.
		/// </summary>
		public void SetData(string text, InGameNotificationIconInfo iconInfo, int durationMs)
		{
			SetText(text);
			SetIcon(iconInfo);
			SetDuration(durationMs);
		}

		public async Task ShowAsync()
		{
			// The open and hold phases share this one token, so a click during opening has already
			// cancelled the token that the hold phase receives.
			var token = _cancellationTokenSource.Token;
			await OpenNotificationAsync(token);
			await ShowNotificationAsync(token);
			// No token is passed, so closing runs even after a click.
			await CloseNotificationAsync();
		}

		private void SetText(string text)
		{
			_notification_txt.FitText(text);
		}

		private void SetIcon(InGameNotificationIconInfo iconInfo)
		{
			// Any icon type other than the three named ones falls back to the blitzy state.
			switch (iconInfo.IconType)
			{
				case InGameNotificationIconType.GiftBox:
					Icon_states_Giftbox();
					break;
				case InGameNotificationIconType.OpenGiftBox:
					Icon_states_GiftboxOpen();
					break;
				case InGameNotificationIconType.ModeUnlocked:
					// The state name is built from the two numbers: ModesCount 5 with ModeIndex 2
					// gives "bff_modes5_2".
					_icon_states.ToState($"bff_modes{iconInfo.ModesCount}_{iconInfo.ModeIndex}");
					break;
				default:
					Icon_states_Blitzy();
					break;
			}
		}

		private void SetDuration(int durationMs)
		{
			_durationMs = durationMs;
		}

		private Task OpenNotificationAsync(CancellationToken token)
		{
			// The sound state switches to play as the opening starts, then the bar moves from Min
			// to Max over 400 ms, with each step written into the bar's value.
			Sound_states_Play();
			var action = new InterpolateIntervalAction<float>()
				.WithParameters(OpenAnimationDurationMs,
					_progress.Numeric.Min,
					_progress.Numeric.Max,
					MathHelper.LinearFloatInterpolationDelegate,
					f => { _progress.Numeric.Value = f; });

			return AnimateAsync(action, token);
		}


		private Task ShowNotificationAsync(CancellationToken token)
		{
			// An empty action that only lasts _durationMs serves as a cancellable delay on the
			// frame pulse.
			return AnimateAsync(new EmptyIntervalAction(_durationMs), token);
		}

		private async Task CloseNotificationAsync()
		{
			// The start value is clamped to Max, so the close never starts above a full bar.
			var targetProgressValue = Math.Min(_progress.Numeric.Value, _progress.Numeric.Max);
			// Close time is proportional to the current progress: with Value 50 and Max 100, 400 *
			// 50 / 100 gives 200 ms, so a half-open bar closes in half the time.
			var remainingTime = CloseAnimationDurationMs * _progress.Numeric.Value / _progress.Numeric.Max;
			var action = new InterpolateIntervalAction<float>()
				.WithParameters(remainingTime,
					targetProgressValue,
					_progress.Numeric.Min,
					MathHelper.LinearFloatInterpolationDelegate,
					f => { _progress.Numeric.Value = f; });
			// The button is disabled for the length of the close and enabled again afterwards.
			_slideout_btn.Disabled = true;
			// A default token is never cancelled, so this animation always runs to its end.
			await AnimateAsync(action, new CancellationToken());
			_slideout_btn.Disabled = false;
		}

		/// <summary>
		/// Runs an action on the content's frame pulse and completes when the animator raises
		/// Ended. If the token is cancelled, the animator is stopped and the method returns
		/// normally, so callers go on to their next step. An OperationCanceledException raised
		/// while the token is not cancelled is rethrown.
		/// </summary>
		private async Task AnimateAsync(AbstractAction action, CancellationToken token)
		{
			var animator = new ActionActivator(Content.GetFramePulse(), action);
			// The task is built before Start, so the Ended handler is attached before the action
			// runs.
			var task = FromEvent(a => animator.Ended += a, a => animator.Ended -= a, token);
			animator.Start();
			try
			{
				await task;
			}
			catch (OperationCanceledException)
			{
				if(!token.IsCancellationRequested)
				{
					throw;
				}
				// Stops the action midway and leaves the bar value where it was; the close phase
				// then starts from that value.
				animator.Stop();
			}
		}

		private void OnClicked()
		{
			HideNotification();
		}

		private void HideNotification()
		{
			// Ends the current open or hold phase, and ShowAsync then moves straight to closing.
			_cancellationTokenSource.Cancel();
		}

		#region States

		/// <summary>
		/// Each helper pair sends one fixed event name to a node's state machine, either directly
		/// or through SendEventAsync, returning that call's task.
		/// </summary>
		private void Slideout_btn_Up() { _slideout_btn.StateMachine.SendEvent("up"); }
		private Task Slideout_btn_Up_Async() { return SendEventAsync(_slideout_btn, "up"); }

		#region Content states
		private void Content_Default() { _content.StateMachine.SendEvent("default"); }
		private Task Content_Default_Async() { return SendEventAsync(_content, "default"); }
		private void Content_Modes51() { _content.StateMachine.SendEvent("modes5_1"); }
		private Task Content_Modes51_Async() { return SendEventAsync(_content, "modes5_1"); }
		private void Content_Modes52() { _content.StateMachine.SendEvent("modes5_2"); }
		private Task Content_Modes52_Async() { return SendEventAsync(_content, "modes5_2"); }
		private void Content_Modes53() { _content.StateMachine.SendEvent("modes5_3"); }
		private Task Content_Modes53_Async() { return SendEventAsync(_content, "modes5_3"); }
		private void Content_Modes54() { _content.StateMachine.SendEvent("modes5_4"); }
		private Task Content_Modes54_Async() { return SendEventAsync(_content, "modes5_4"); }
		private void Content_Modes61() { _content.StateMachine.SendEvent("modes6_1"); }
		private Task Content_Modes61_Async() { return SendEventAsync(_content, "modes6_1"); }
		private void Content_Modes62() { _content.StateMachine.SendEvent("modes6_2"); }
		private Task Content_Modes62_Async() { return SendEventAsync(_content, "modes6_2"); }
		private void Content_Modes63() { _content.StateMachine.SendEvent("modes6_3"); }
		private Task Content_Modes63_Async() { return SendEventAsync(_content, "modes6_3"); }
		private void Content_Modes64() { _content.StateMachine.SendEvent("modes6_4"); }
		private Task Content_Modes64_Async() { return SendEventAsync(_content, "modes6_4"); }
		private void Content_Modes65() { _content.StateMachine.SendEvent("modes6_5"); }
		private Task Content_Modes65_Async() { return SendEventAsync(_content, "modes6_5"); }
		#endregion

		#region Icon states
		private void Icon_states_Giftbox() { _icon_states.StateMachine.SendEvent("giftbox"); }
		private Task Icon_states_Giftbox_Async() { return SendEventAsync(_icon_states, "giftbox"); }
		private void Icon_states_GiftboxOpen() { _icon_states.StateMachine.SendEvent("giftbox_open"); }
		private Task Icon_states_GiftboxOpen_Async() { return SendEventAsync(_icon_states, "giftbox_open"); }
		private void Icon_states_Blitzy() { _icon_states.StateMachine.SendEvent("blitzy"); }
		private Task Icon_states_Blitzy_Async() { return SendEventAsync(_icon_states, "blitzy"); }
		private void Icon_states_BffModes41() { _icon_states.StateMachine.SendEvent("bff_modes4_1"); }
		private Task Icon_states_BffModes41_Async() { return SendEventAsync(_icon_states, "bff_modes4_1"); }
		private void Icon_states_BffModes42() { _icon_states.StateMachine.SendEvent("bff_modes4_2"); }
		private Task Icon_states_BffModes42_Async() { return SendEventAsync(_icon_states, "bff_modes4_2"); }
		private void Icon_states_BffModes43() { _icon_states.StateMachine.SendEvent("bff_modes4_3"); }
		private Task Icon_states_BffModes43_Async() { return SendEventAsync(_icon_states, "bff_modes4_3"); }
		private void Icon_states_BffModes51() { _icon_states.StateMachine.SendEvent("bff_modes5_1"); }
		private Task Icon_states_BffModes51_Async() { return SendEventAsync(_icon_states, "bff_modes5_1"); }
		private void Icon_states_BffModes52() { _icon_states.StateMachine.SendEvent("bff_modes5_2"); }
		private Task Icon_states_BffModes52_Async() { return SendEventAsync(_icon_states, "bff_modes5_2"); }
		private void Icon_states_BffModes53() { _icon_states.StateMachine.SendEvent("bff_modes5_3"); }
		private Task Icon_states_BffModes53_Async() { return SendEventAsync(_icon_states, "bff_modes5_3"); }
		private void Icon_states_BffModes54() { _icon_states.StateMachine.SendEvent("bff_modes5_4"); }
		private Task Icon_states_BffModes54_Async() { return SendEventAsync(_icon_states, "bff_modes5_4"); }
		private void Icon_states_BffModes61() { _icon_states.StateMachine.SendEvent("bff_modes6_1"); }
		private Task Icon_states_BffModes61_Async() { return SendEventAsync(_icon_states, "bff_modes6_1"); }
		private void Icon_states_BffModes62() { _icon_states.StateMachine.SendEvent("bff_modes6_2"); }
		private Task Icon_states_BffModes62_Async() { return SendEventAsync(_icon_states, "bff_modes6_2"); }
		private void Icon_states_BffModes63() { _icon_states.StateMachine.SendEvent("bff_modes6_3"); }
		private Task Icon_states_BffModes63_Async() { return SendEventAsync(_icon_states, "bff_modes6_3"); }
		private void Icon_states_BffModes64() { _icon_states.StateMachine.SendEvent("bff_modes6_4"); }
		private Task Icon_states_BffModes64_Async() { return SendEventAsync(_icon_states, "bff_modes6_4"); }
		private void Icon_states_BffModes65() { _icon_states.StateMachine.SendEvent("bff_modes6_5"); }
		private Task Icon_states_BffModes65_Async() { return SendEventAsync(_icon_states, "bff_modes6_5"); }
		#endregion

		#region Sound states
		private void Sound_states_Off() { _sound_states.StateMachine.SendEvent("off"); }
		private Task Sound_states_Off_Async() { return SendEventAsync(_sound_states, "off"); }
		private void Sound_states_Play() { _sound_states.StateMachine.SendEvent("play"); }
		private Task Sound_states_Play_Async() { return SendEventAsync(_sound_states, "play"); }
		#endregion

		#endregion

		private ProgressBarNode _progress;
		private ControlNode _sound_states;
		private ButtonNode _slideout_btn;
		private ContainerNode _mc_sfxSendItemSound;
		private ControlNode _content;
		private ContainerNode _icon_ph;
		private ControlNode _icon_states;
		private MultilineTtfTextNode _notification_txt;

		/// <summary>
		/// Nodes are looked up in nesting order: progress and sound states come from the root, the
		/// button from inside progress, the content and icon nodes from inside the button, and the
		/// text from inside content. Each lookup therefore needs the parent found above it. Base
		/// initialization runs after the fields are set.
		/// </summary>
		protected override void InitializeComponents()
		{
			_progress = _rootNode.FindById<ProgressBarNode>("progress");
			_sound_states = _rootNode.FindById<ControlNode>("sound_states");
			_slideout_btn = _progress.FindById<ButtonNode>("slideout_btn");
			_mc_sfxSendItemSound = _sound_states.FindById<ContainerNode>("mc_sfxSendItemSound");
			_content = _slideout_btn.FindById<ControlNode>("content");
			_icon_ph = _slideout_btn.FindById<ContainerNode>("icon_ph");
			_icon_states = _slideout_btn.FindById<ControlNode>("icon_states");
			_notification_txt = _content.FindById<MultilineTtfTextNode>("notification_txt");
			base.InitializeComponents();
		}
	}
}
