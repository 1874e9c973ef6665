/*
 * Shows the decoration views for one widget type and keeps them in step with the decorations
 * provider. OnStart creates a countdown on the game's frame pulse, subscribes to decoration
 * changes and applies the current decorations. Each accepted update clears the shown views and
 * loads the new ones one at a time. A decoration with a timer receives the countdown text and
 * hides when the countdown stops. OnStop unsubscribes, disposes the countdown and removes the
 * views; it relies on OnStart having created the countdown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Widgets.Decorations.Views;
using BB.Assets;
using BB.Controllers;
using BB.Features.TopPanel.Widgets.Decorations.Common;
using BB.Features.TopPanel.Widgets.Decorations.Common.Models;
using BB.Features.Utils;
using BB.Utils;

namespace BB.App.Facelift.UserInterface.Widgets.Decorations
{
	public class WidgetDecorationsController : ControllerWithResultBase
	{
		private readonly WidgetsSupportingDecorations _widgetsSupportingDecoration;
		private readonly IWidgetsDecorationsProvider _widgetsDecorationsProvider;
		private readonly IWidgetDecorationsViewFactory _decorationsViewFactory;
		/// <summary>
		/// Holds the views currently added to the canvas; RemoveDecorations empties it.
		/// </summary>
		private readonly List<IWidgetDecorationsView> _decorationViewList = new List<IWidgetDecorationsView>();

		/// <summary>
		/// The countdown handlers write to this single view. If several decorations have timers,
		/// the last one loaded wins.
		/// </summary>
		private IWidgetDecorationsView _decorationsViewWithTimer;
		private Countdown _countdown;
		/// <summary>
		/// Incremented by each accepted update. A load or loop holding an older value knows a newer
		/// update has begun and stops.
		/// </summary>
		private int _updateVersion;

		public WidgetDecorationsController(WidgetsSupportingDecorations widgetsSupportingDecoration,
			IWidgetsDecorationsProvider widgetsDecorationsProvider,
			IWidgetDecorationsViewFactory decorationsViewFactory
		)
		{
			_widgetsSupportingDecoration = widgetsSupportingDecoration;
			_widgetsDecorationsProvider = widgetsDecorationsProvider;
			_decorationsViewFactory = decorationsViewFactory;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{
		}

		protected override void OnStart()
		{
			_countdown = new Countdown(Canvas.Game.FramePulse, 1000f, 1000f);
			_countdown.Updated += OnCountdownUpdated;
			_countdown.Stopped += OnCountdownStopped;

			_widgetsDecorationsProvider.WidgetDecorationsChanged.Subscribe(UpdateDecorations);
			UpdateDecorations(_widgetsDecorationsProvider.GetWidgetDecorations(_widgetsSupportingDecoration));
		}

		protected override void OnStop()
		{
			_widgetsDecorationsProvider.WidgetDecorationsChanged.Unsubscribe(UpdateDecorations);
			_countdown.Updated -= OnCountdownUpdated;
			_countdown.Stopped -= OnCountdownStopped;
			_countdown.Dispose();
			RemoveDecorations();
		}

		protected override void OnDispose()
		{
		}

		private void OnCountdownUpdated(TimeSpan timeSpan)
		{
			var formattedTimeString = TimeFormatter.ToMajorAndMinorDescriptionString(timeSpan);

			_decorationsViewWithTimer.SetTimerText(formattedTimeString);
		}

		private void OnCountdownStopped(TimeSpan remaining)
		{
			_decorationsViewWithTimer.Hide();
		}

		private async void UpdateDecorations(WidgetDecorationsModel widgetsDecorations)
		{
			// The change event can carry models for any widget type, so only models for this
			// controller's type are applied.
			if (widgetsDecorations.WidgetType != _widgetsSupportingDecoration)
			{
				return;
			}

			// Removing first also stops the countdown, so a timer from the old set stops driving
			// its view.
			RemoveDecorations();
			// Example: update A takes version 1 and is awaiting its second load when update B
			// arrives and sets version 2. A's pending view is then disposed in AddDecorationAsync,
			// and A's loop sees 1 != 2 and returns.
			var version = ++_updateVersion;

			foreach (var decoration in widgetsDecorations.Decorations)
			{
				// Loads are awaited one at a time, so views are added to the canvas in the model's
				// order.
				await AddDecorationAsync(decoration);

				if (IsControllerDead || version != _updateVersion)
				{
					return;
				}
			}
		}

		private void StartCountdown(DateTime endTime)
		{
			// An end time that is not in the future starts nothing, so this call produces no
			// Updated or Stopped events.
			if (endTime > Time.Now)
			{
				_countdown.Start(endTime);
			}
		}

		private async Task AddDecorationAsync(WidgetDecorationModel decorationModel)
		{
			var path = decorationModel.Asset;
			var version = _updateVersion;
			var result = await _decorationsViewFactory.CreateDecorationsViewAsync(path, StopToken);

			// A load that finished after the controller died, or after a newer update began, is
			// disposed here, so the view does not leak.
			if (result.IsCancelled || IsControllerDead || version != _updateVersion)
			{
				result.DisposeIfCompleted();
				return;
			}

			var view = result.Result;

			// The timer state and the countdown are set up before the view is added to the canvas
			// and shown.
			if (decorationModel.HasTimer)
			{
				_decorationsViewWithTimer = view;
				view.ShowTimer();
				StartCountdown(decorationModel.DataModel.DateEnd);
			}

			Canvas.AddChild(view);

			_decorationViewList.Add(view);
			view.Show();
		}

		private void RemoveDecorations()
		{
			// RemoveDecorations runs at the start of every accepted update and on stop.
			_countdown.Stop();
			_decorationViewList.ForEach(view => Canvas.RemoveChild(view));
			_decorationViewList.Clear();
		}
	}
}
