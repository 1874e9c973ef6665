/*
 * A step that waits until outside code calls Complete, or yields Cancel if the token is cancelled
 * first.
 */
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;

namespace BB.Features.SaveUpGame.Tutorial.Steps
{
	public class SaveUpTutorialAwaitableStep : ISaveUpTutorialStep
	{
		private readonly TaskCompletionSource<SaveUpTutorialStepResult> _tcs;

		public bool IsCompleted => _tcs.Task.IsCompleted;

		public SaveUpTutorialAwaitableStep()
		{
			_tcs = new TaskCompletionSource<SaveUpTutorialStepResult>();
		}

		public Task<SaveUpTutorialStepResult> ExecuteAsync(CancellationToken cancellationToken)
		{
			return _tcs.Task.WithFastCancellationSafe(cancellationToken, SaveUpTutorialStepResult.Cancel);
		}

		/// <summary>
		/// Call this only once, because a second SetResult on the same TaskCompletionSource throws
		/// InvalidOperationException.
		/// </summary>
		public void Complete(SaveUpTutorialStepResult result = SaveUpTutorialStepResult.Continue)
		{
			_tcs.SetResult(result);
		}
	}
}
