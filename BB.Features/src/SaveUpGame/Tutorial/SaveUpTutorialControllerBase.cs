/*
 * Runs a tutorial as an ordered flow on a token linked to the controller's stop token: create and
 * attach the view, prepare, run the steps one by one, then compute the result. The Unit variant
 * lets subclasses finish without returning a value. A step returning Skip ends the step loop, and
 * the skip is passed on to the completion handler. A step returning Cancel cancels the shared
 * token. OnStop detaches, clears and disposes the view.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.SaveUpGame.Tutorial.Steps;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.SaveUpGame.Tutorial
{
	public abstract class SaveUpTutorialControllerBase<TView> : SaveUpTutorialControllerBase<TView, Unit> where TView : class, ISaveUpTutorialView
	{
		protected abstract Task ProcessCompleteInternalAsync(bool wasSkipped);

		protected sealed override async Task<IOperationResult<Unit>> ProcessCompleteAsync(bool wasSkipped)
		{
			await ProcessCompleteInternalAsync(wasSkipped);
			return new OperationResult<Unit>(Unit.Nothing);
		}
	}

	public abstract class SaveUpTutorialControllerBase<TView, TResult> : ControllerWithResultBase<TResult> where TView : class, ISaveUpTutorialView
	{
		/// <summary>
		/// Linked to StopToken, so stopping the controller also cancels the flow and every step
		/// awaiting this token.
		/// </summary>
		private CancellationTokenSource _flowTokenSource;

		private bool _wasSkipped;

		protected TView TutorialView { get; private set; }

		public sealed override bool HasFastInitialization => true;

		protected abstract Task<IOperationResult<TView>> CreateTutorialViewAsync();

		protected abstract Task PrepareAsync();

		protected abstract IEnumerable<ISaveUpTutorialStep> GetSteps();

		protected abstract Task<IOperationResult<TResult>> ProcessCompleteAsync(bool wasSkipped);

		protected abstract void ClearTutorialView();

		protected sealed override void OnInitialize()
		{
		}

		protected sealed override async void OnStart()
		{
			try
			{
				_flowTokenSource = CancellationTokenSource.CreateLinkedTokenSource(base.StopToken);
				// Stays at this default unless the completion task runs; its IsCompleted then
				// decides between Complete and Cancel.
				IOperationResult<TResult> processCompleteOperation = new OperationResult<TResult>();
				await new Flow(_flowTokenSource.Token, "SaveUpTutorialControllerBase").WithTask(CreateTutorialViewInternalAsync, nameof(CreateTutorialViewInternalAsync)).WithTask(PrepareAsync, nameof(PrepareAsync))
					.WithTask(ProcessStepsAsync, nameof(ProcessStepsAsync))
					.WithTask(async delegate
					{
						processCompleteOperation = await ProcessCompleteAsync(_wasSkipped);
					}, nameof(ProcessCompleteAsync))
					.Run();
				if (processCompleteOperation.IsCompleted)
				{
					Complete(processCompleteOperation.Result);
				}
				else
				{
					Cancel();
				}
			}
			catch (Exception exception)
			{
				Fail(exception);
			}
		}

		protected sealed override void OnStop()
		{
			if (TutorialView != null)
			{
				ContentViewExtensions.RemoveChild(Canvas, TutorialView, ComponentRemoveMode.Detach);
				ClearTutorialView();
				TutorialView.Dispose();
			}
		}

		protected sealed override void OnDispose()
		{
		}

		/// <summary>
		/// Moves the already attached view to another canvas and keeps it as the last child.
		/// </summary>
		protected void UpdateCanvas(ContainerNode canvas)
		{
			ContentViewExtensions.RemoveChild(Canvas, TutorialView, ComponentRemoveMode.Detach);
			Canvas = canvas;
			ContentViewExtensions.AddChildAsLast(Canvas, TutorialView);
		}

		private async Task ProcessStepsAsync()
		{
			DispatchBubblingEvent(SaveUpTutorialStartedEvent.Default);
			foreach (ISaveUpTutorialStep step in GetSteps())
			{
				SaveUpTutorialStepResult stepResult = await step.ExecuteAsync(_flowTokenSource.Token);
				// Continue moves on to the next step, while Skip records the skip and stops, so
				// ProcessCompleteAsync later receives wasSkipped as true; any value outside the
				// enum throws.
				switch (stepResult)
				{
				case SaveUpTutorialStepResult.Cancel:
					_flowTokenSource.Cancel();
					return;
				case SaveUpTutorialStepResult.Skip:
					_wasSkipped = true;
					return;
				default:
					throw new ArgumentOutOfRangeException("stepResult", stepResult, null);
				case SaveUpTutorialStepResult.Continue:
					break;
				}
				// A step may return Continue after the token was cancelled elsewhere, so the token
				// is checked before the next step starts.
				if (_flowTokenSource.IsCancellationRequested)
				{
					break;
				}
			}
		}

		private async Task CreateTutorialViewInternalAsync()
		{
			IOperationResult<TView> viewOperation = await CreateTutorialViewAsync();
			// A cancelled creation cancels the whole flow, but only while the controller is alive,
			// and no view is assigned.
			if (viewOperation.IsCancelled)
			{
				if (base.IsControllerAlive)
				{
					_flowTokenSource.Cancel();
				}
				return;
			}
			TutorialView = viewOperation.Result;
			// If the controller died while the view was loading, the view is disposed instead of
			// being attached to the canvas.
			if (base.IsControllerDead)
			{
				TutorialView.Dispose();
			}
			else
			{
				ContentViewExtensions.AddChildAsLast(Canvas, TutorialView);
			}
		}
	}
}
