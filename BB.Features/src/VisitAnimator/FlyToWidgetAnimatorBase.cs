/*
 * Plays a fly-to-widget animation: a list of fly views travels from a source node into a
 * collectible widget's content. PlayAsync registers the work with the visit animator, which later
 * calls back with the widget view. PlayInternalAsync keeps the widget content's SwapParent handle
 * for the whole flight and ignores cancellation from the caller's token. FlyAsync starts every
 * view at once. Each view after the first waits its own delay, and the first view triggers the
 * widget's collect animation and the arrival callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.VisitAnimator.View;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.VisitAnimator
{
	/// <summary>
	/// TView only fixes the visit animator's generic type. The flights themselves work on the
	/// ICollectibleView that the animator passes to the callback.
	/// </summary>
	public class FlyToWidgetAnimatorBase<TView> : IFlyToWidgetAnimator where TView : ICollectibleView
	{
		private readonly IVisitAnimator<TView> _visitAnimator;

		protected FlyToWidgetAnimatorBase(IVisitAnimator<TView> visitAnimator)
		{
			_visitAnimator = visitAnimator;
		}

		public Task PlayAsync(
			IReadOnlyList<IFlyView> flyViews,
			AbstractNode flyFrom,
			int flyDelay,
			IViewContext viewContext,
			CancellationToken token)
		{
			// Uses a callback that is already completed, so callers that need no first-arrival
			// hook get the same flow.
			return PlayAsync(flyViews, flyFrom, flyDelay, _ => Task.CompletedTask, viewContext, token);
		}

		public async Task PlayAsync(
			IReadOnlyList<IFlyView> flyViews,
			AbstractNode flyFrom,
			int flyDelay,
			Func<ContainerNode, Task> onFirstArrived,
			IViewContext viewContext,
			CancellationToken token)
		{
			// The handle from RegisterAnimationAsync is held until the visit animator's Result has
			// been awaited. It is then disposed, also when an exception is thrown.
			using (await _visitAnimator.RegisterAnimationAsync(w => PlayInternalAsync(w, flyViews, flyFrom, flyDelay, onFirstArrived, viewContext, token)))
			{
				// When the token is already cancelled, Result is not awaited and the registration
				// is released at once.
				if (!token.IsCancellationRequested) await _visitAnimator.Result;
			}
		}

		private static async Task PlayInternalAsync(
			ICollectibleView widgetView,
			IReadOnlyList<IFlyView> flyViews,
			AbstractNode flyFrom,
			int flyDelay,
			Func<ContainerNode, Task> onFirstArrived,
			IViewContext viewContext,
			CancellationToken token)
		{
			// The SwapParent handle is disposed only after every flight has ended or been
			// cancelled.
			using (var swapParent = widgetView.Content.SwapParent(viewContext.View))
			{
				try
				{
					await FlyAsync(widgetView, flyViews, flyFrom, flyDelay, onFirstArrived, token);
				}
				catch (OperationCanceledException) when (token.IsCancellationRequested)
				{
				}
			}
		}

		private static Task FlyAsync(
			ICollectibleView widgetView,
			IReadOnlyList<IFlyView> flyViews, 
			AbstractNode flyFrom, 
			int flyDelay,
			Func<ContainerNode, Task> onFirstArrived,
			CancellationToken token)
		{
			var flyTo = widgetView.Content;
			var operations = new List<Task>(flyViews.Count);

			for (var i = 0; i < flyViews.Count; i++)
			{
				var flyView = flyViews[i];
				// The first view starts with no delay and fly order 0. When its flight finishes,
				// the widget's collect animation and onFirstArrived run together. The first view's
				// task completes only when both have finished.
				if (i == 0)
				{
					operations.Add(new Flow(token)
						.WithTask(() => FlyViewAsync(flyView, flyFrom, flyTo, 0, token))
						.WithTask(() => Task.WhenAll(
							widgetView.CollectAnimationAsync(),
							onFirstArrived(flyTo)))
						.Run());
					continue;
				}

				// View i waits flyDelay * i before it starts. For example, with flyDelay 100 the
				// third view (i = 2) waits 200 on the target's frame pulse. An empty list gives an
				// already completed WhenAll.
				operations.Add(FlyViewWithDelayAsync(flyView, flyFrom, flyTo, i, flyDelay * i, token));
			}

			return Task.WhenAll(operations);
		}

		private static Task FlyViewAsync(
			IFlyView view,
			AbstractNode flyFrom, 
			ContainerNode flyTo,
			int flyOrder,
			CancellationToken token)
		{
			// The view is added under the target before it is positioned at the source. It then
			// moves in, flies, moves out and is removed silently from the target.
			return new Flow(token)
				.WithVoid(() =>
				{
					flyTo.AddChild(view);
				})
				.WithVoid(() => view.Setup(flyOrder))
				.WithVoid(() =>
				{
					view.SetPosition(flyFrom);
				})
				.WithTask(view.MoveInAsync)
				.WithTask(() => view.FlyAsync(flyTo, flyFrom))
				.WithTask(view.MoveOutAsync)
				.WithVoid(() => flyTo.RemoveChild(view, ComponentRemoveMode.Silent))
				.Run();
		}
		
		private static Task FlyViewWithDelayAsync(
			IFlyView view,
			AbstractNode flyFrom,
			ContainerNode flyTo,
			int flyOrder,
			int flyDelay,
			CancellationToken token)
		{
			return new Flow(token)
					.WithTask(() => MonosyneTimer.WaitSafeAsync(flyDelay, flyTo.GetFramePulse(), token))
					.WithTask(() => FlyViewAsync(view, flyFrom, flyTo, flyOrder, token))
					.Run();
		}
	}
}
