/*
 * Drives the gift-center widget through two state-machine holders, one for a red-dot notification
 * and one for a countdown, each switched between a visible state and "empty", plus a text node for
 * each value; clicks on its button re-raise Clicked. Text setters and show or hide calls are
 * independent, so setting a value on a hidden element only changes its text and does not show it.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Widgets.Views
{
	internal class GiftCenterWidgetComponent : IGiftCenterWidgetComponent
	{
		public event Action Clicked = delegate
		{
		};

		private readonly IControlComponentHolder _redDotNotification;

		private readonly IControlComponentHolder _countdown;

		private readonly AbstractTextRendererNode _countdownText;

		private readonly AbstractTextRendererNode _redDotNotificationText;

		public GiftCenterWidgetComponent(AbstractNode rootNode)
		{
			ContainerNode widget = rootNode.FindByIdAndVerify<ContainerNode>("gift_center_widget");
			widget.FindByIdAndVerify<AbstractButtonNode>("gift_center_btn").Clicked += delegate
			{
				Clicked();
			};
			_redDotNotification = widget.FindByIdAndVerify<IControlComponentHolder>("rdn_stm");
			_countdown = widget.FindByIdAndVerify<IControlComponentHolder>("timer_stm");
			_countdownText = widget.FindByIdAndVerify<AbstractTextRendererNode>("timer_text");
			_redDotNotificationText = widget.FindByIdAndVerify<AbstractTextRendererNode>("rdn_count");
		}

		/// <summary>
		/// Red dot uses the state "shown" for visible; HideRedDotNotification returns it to
		/// "empty".
		/// </summary>
		public void ShowRedDotNotification()
		{
			StateUtils.ToState(_redDotNotification, "shown");
		}

		public void HideRedDotNotification()
		{
			StateUtils.ToState(_redDotNotification, "empty");
		}

		public void SetRedDotNotificationValue(string value)
		{
			_redDotNotificationText.SetText(value);
		}

		public void ShowCountdown()
		{
			// The countdown's visible state is named "static", not "shown" as for the red dot, so
			// the two holders use different state names.
			StateUtils.ToState(_countdown, "static");
		}

		public void HideCountdown()
		{
			StateUtils.ToState(_countdown, "empty");
		}

		public void SetCountdownValue(string value)
		{
			_countdownText.SetText(value);
		}
	}
}
