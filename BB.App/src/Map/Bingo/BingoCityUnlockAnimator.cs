/*
 * Plays the unlock animation for the currently locked city label. It runs only when the collector
 * holds animation data and a label is locked. In that case it holds the view context lock and
 * starts all processors created for the locked city at once, each getting the same data and a
 * shared token. Whether the animation played or was skipped, it then clears the locked-label data
 * and unlocks the label. During playback, tap and click input is registered in preview mode, and
 * an Unlock input event cancels the processors.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map.Animations;
using BB.App.Map.Processors.Animation;
using BB.App.Map.Processors.Providers;
using BB.Controllers;
using BB.Features.Stars.Models;
using BB.Features.Utils.Input;

namespace BB.App.Map.Bingo
{
	public class BingoCityUnlockAnimator : IBingoCityUnlockAnimator
	{
		private readonly IUnlockAnimationProcessorProvider _processorProvider;
		private readonly ILockedLabelsManager _lockedLabelsManager;
		private readonly IUnlockAnimationDataCollector _animationDataCollector;
		private readonly IMapLabelLocker _mapLabelLocker;
		private readonly IInputListener _inputListener;

		public BingoCityUnlockAnimator(IUnlockAnimationProcessorProvider processorProvider,
			ILockedLabelsManager lockedLabelsManager,
			IUnlockAnimationDataCollector animationDataCollector,
			IMapLabelLocker mapLabelLocker,
			IInputListener inputListener)
		{
			_processorProvider = processorProvider;
			_lockedLabelsManager = lockedLabelsManager;
			_animationDataCollector = animationDataCollector;
			_mapLabelLocker = mapLabelLocker;
			_inputListener = inputListener;
		}

		public async Task PlayAnimationAsync(IViewContext viewContext, CancellationToken stopToken)
		{
			IReadOnlyList<AnimationData> animationData = _animationDataCollector.Data;
			// If either condition fails, playback is skipped, but the cleanup below still runs.
			if (animationData.Any() && _mapLabelLocker.IsLabelLocked)
			{
				using (await viewContext.LockAsync())
				{
					// Checked after the lock is acquired, because the wait can be long and the
					// controller may have stopped in the meantime.
					if (!stopToken.IsCancellationRequested)
					{
						await ProcessAnimationAsync(animationData, stopToken);
					}
				}
			}
			
			// Cleanup runs after normal completion or a skip, resetting the lock state even when
			// there was nothing to animate.
			_lockedLabelsManager.CleanLockedData();
			_mapLabelLocker.UnlockLabel();
		}

		private async Task ProcessAnimationAsync(IReadOnlyList<AnimationData> animationData, CancellationToken stopToken)
		{
			// The linked source lets an Unlock input cancel only the processors and not the
			// caller's stopToken. The usings dispose in reverse order, so both input registrations
			// are released before the source is disposed.
			using (var cancellation = CancellationTokenSource.CreateLinkedTokenSource(stopToken))
			using (_inputListener.Register(InputListenerStrategy.Preview, InputListenerEventType.TapClick))
			using (_inputListener.Register(InputListenerStrategy.Active, InputListenerEventType.Unlock, cancellation.Cancel))
			{
				// All processors run concurrently. WhenAll completes once every one of them has
				// finished.
				IUnlockAnimationProcessor[] processors = _processorProvider.Create(_mapLabelLocker.LockedCityId);
				
				var tasks = new Task[processors.Length];
				for (var i = 0; i < processors.Length; i++)
				{
					tasks[i] = processors[i].ProcessAnimationAsync(animationData, cancellation.Token);
				}
				
				await Task.WhenAll(tasks);
			}
		}
	}
}
