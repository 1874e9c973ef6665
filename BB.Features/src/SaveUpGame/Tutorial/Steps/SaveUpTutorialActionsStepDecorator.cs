/*
 * Wraps a step with synchronous callbacks: the before action runs first, then the inner step, then
 * the after action with the step's result. If the token is cancelled by the time the inner step
 * returns, the after action is skipped and Cancel is returned, whatever the step reported.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.SaveUpGame.Tutorial.Steps
{
	public class SaveUpTutorialActionsStepDecorator : ISaveUpTutorialStep
	{
		private readonly ISaveUpTutorialStep _innerStep;

		private readonly Action _beforeExecutionAction;

		private readonly Action<SaveUpTutorialStepResult> _afterExecutionAction;

		public SaveUpTutorialActionsStepDecorator(ISaveUpTutorialStep innerStep, Action beforeExecutionAction, Action<SaveUpTutorialStepResult> afterExecutionAction)
		{
			_innerStep = innerStep;
			_beforeExecutionAction = beforeExecutionAction;
			_afterExecutionAction = afterExecutionAction;
		}

		public async Task<SaveUpTutorialStepResult> ExecuteAsync(CancellationToken cancellationToken)
		{
			_beforeExecutionAction();
			SaveUpTutorialStepResult stepResult = await _innerStep.ExecuteAsync(cancellationToken);
			if (cancellationToken.IsCancellationRequested)
			{
				return SaveUpTutorialStepResult.Cancel;
			}
			_afterExecutionAction(stepResult);
			return stepResult;
		}
	}
}
