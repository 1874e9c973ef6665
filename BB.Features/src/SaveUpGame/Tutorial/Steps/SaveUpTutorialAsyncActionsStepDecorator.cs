/*
 * Wraps a step with optional asynchronous tasks, each given the same cancellation token. The token
 * is checked after the before task and again after the inner step. Either check returns Cancel and
 * skips everything that follows, including the after task. The after task receives the inner
 * step's result, and that result is returned unchanged once the task finishes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.SaveUpGame.Tutorial.Steps
{
	internal class SaveUpTutorialAsyncActionsStepDecorator : ISaveUpTutorialStep
	{
		private readonly ISaveUpTutorialStep _innerStep;

		private readonly Func<CancellationToken, Task> _beforeExecutionTask;

		private readonly Func<SaveUpTutorialStepResult, CancellationToken, Task> _afterExecutionTask;

		public SaveUpTutorialAsyncActionsStepDecorator(ISaveUpTutorialStep innerStep, Func<CancellationToken, Task> beforeExecutionTask = null, Func<SaveUpTutorialStepResult, CancellationToken, Task> afterExecutionTask = null)
		{
			_innerStep = innerStep;
			_beforeExecutionTask = beforeExecutionTask;
			_afterExecutionTask = afterExecutionTask;
		}

		public async Task<SaveUpTutorialStepResult> ExecuteAsync(CancellationToken cancellationToken)
		{
			if (_beforeExecutionTask != null)
			{
				await _beforeExecutionTask(cancellationToken);
				if (cancellationToken.IsCancellationRequested)
				{
					return SaveUpTutorialStepResult.Cancel;
				}
			}
			SaveUpTutorialStepResult stepResult = await _innerStep.ExecuteAsync(cancellationToken);
			if (cancellationToken.IsCancellationRequested)
			{
				return SaveUpTutorialStepResult.Cancel;
			}
			if (_afterExecutionTask != null)
			{
				await _afterExecutionTask(stepResult, cancellationToken);
			}
			return stepResult;
		}
	}
}
