/*
 * SpinUnit starts and stops the reels and waits on their Accelerated and Stopped events. A stop
 * waits for a delay before each reel is told to stop. When the delay comes from anticipation, the
 * scatter anticipation is shown from the moment the previous reel stops until this reel stops.
 * After each stop command, a task plays reel stop sounds and the scatter lock sound. That task is
 * stored per reel, under a one-slot semaphore, in a dictionary that is cleared when the reel
 * starts again. WaitForStopAsync finishes only after the reels have stopped and every stored task
 * has completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Reels.Anticipator;
using BB.Slots.Common.Sounds;
using Core.Utils;
using Monosyne;

namespace BB.Slots.Common.Reels.Units
{
    public class SpinUnit : ApparatusUnitBase, ISpinUnit
    {
        private readonly IAnticipatorPresenter _anticipatorPresenter;
        private readonly IMachineSoundModel _soundModel;
        private readonly ClientBehaviorModel _clientBehavior;
        /// <summary>
        /// Keys run from 0 to reels.Length - 1, one per reel position. Each list holds the
        /// after-stop tasks started since that reel last started. The lists are added to only while
        /// _semaphore is held.
        /// </summary>
        private readonly Dictionary<int, List<Task>> _anticipationAnimTasks;

        private readonly SemaphoreSlim _semaphore;

        public SpinUnit(
            ApparatusReel[] reels,
            IFramePulse framePulse,
            IAnticipatorPresenter anticipatorPresenter,
            IMachineSoundModel soundModel,
            ClientBehaviorModel clientBehavior)
            : base(reels, framePulse)
        {
            _anticipatorPresenter = anticipatorPresenter;
            _soundModel = soundModel;
            _clientBehavior = clientBehavior;
            _anticipationAnimTasks = Enumerable.Range(0, reels.Length).ToDictionary(i => i, i => new List<Task>());
            _semaphore = new SemaphoreSlim(1);
        }

        public Task StartReelAsync(int index, CancellationToken token, SpinStartParams parameters = null)
        {
            // The reel's old after-stop tasks are dropped when it starts again, so
            // WaitForStopAsync only waits on the current spin.
            _anticipationAnimTasks[index].Clear();

            return Reels[index].StartAsync(FramePulse, token, parameters);
        }

        public async Task StartReelsAsync(CancellationToken token, SpinStartParams[] parameters = null)
        {
            // Reels are started one after another. Once the token is cancelled, the remaining
            // reels are not started. A null parameters array gives every reel null parameters.
            for (var i = 0; i < Reels.Length; i++)
            {
                if (token.IsCancellationRequested)
                {
                    break;
                }

                await StartReelAsync(i, token, parameters?[i]);
            }
        }

        public async Task StopReelsAsync(IReadOnlyList<int> stopIndexes, IReadOnlyList<ReelAnticipationInfo> reelsAnimationInfo, CancellationToken forceStopToken)
        {
            // Each StopReelAsync call waits out its reel's delay and issues the stop, but it does
            // not wait for the reel to come to rest. The delays therefore add up and stagger the
            // stops, and the final wait collects both the stops and the after-stop tasks.
            for (var i = 0; i < Reels.Length; i++)
            {
                await StopReelAsync(i, stopIndexes[i], reelsAnimationInfo[i], true, forceStopToken);
            }

            await WaitForStopAsync(forceStopToken);
        }

        /// <summary>
        /// Stops each reel, in order and each after its own delay, on its own sequence of symbol
        /// positions, then waits for all reels and their after-stop work.
        /// </summary>
        public async Task StopReelsAsync(IEnumerable<IEnumerable<int>> stopReels, IReadOnlyList<ReelAnticipationInfo> reelsAnimationInfo, CancellationToken forceStopToken)
        {
            var i = 0;
            // The position in the sequence picks both the reel and its entry in
            // reelsAnimationInfo.
            foreach (var winTape in stopReels)
            {
                await StopReelAsync(i, winTape, reelsAnimationInfo[i], true, forceStopToken);
                i++;
            }

            await WaitForStopAsync(forceStopToken);
        }

        public Task WaitForAccelerateAsync(CancellationToken token)
        {
            var tasks = new List<Task>();

            foreach (var reel in Reels)
            {
                // Creates one task per reel that completes on that reel's next Accelerated event.
                // The returned task completes only after every reel has raised it.
                tasks.Add(TaskUtils.FromEvent(a => reel.Accelerated += a, a => reel.Accelerated -= a, token));
            }

            return Task.WhenAll(tasks);
        }

        public async Task WaitForStopAsync(CancellationToken forceStopToken)
        {
            // The stops are awaited first, then every recorded after-stop task. ToList takes a
            // snapshot of the tasks recorded at that moment.
            await Task.WhenAll(Reels.Select((r, i) => WaitForReelStopAsync(i, forceStopToken)));
            await Task.WhenAll(_anticipationAnimTasks.Values.SelectMany(v => v).ToList());
        }

        public Task WaitForReelStopAsync(int index, CancellationToken token)
        {
            var reel = Reels[index];
            // A reel that is already stopped would not raise Stopped again, so the method returns
            // a completed task instead of waiting for the event.
            if (!reel.IsStopped)
            {
                return TaskUtils.FromEvent(a => reel.Stopped += a, a => reel.Stopped -= a, token);
            }

            return Task.CompletedTask;
        }

        public async Task StopReelAndWaitAsync(int index, int stopIndex, ReelAnticipationInfo anticipationInfo, bool playStopSound, CancellationToken forceStopToken)
        {
            var reel = Reels[index];
            if (!reel.IsStopped)
            {
                await CommandStopReelAsync(reel, stopIndex, anticipationInfo, forceStopToken);
                // The after-stop task is started before the semaphore wait, so its
                // DirectionChanged and Stopped handlers are attached as soon as the stop has been
                // commanded.
                var afterStopTask = PlayAfterStopActionsAsync(index, reel, anticipationInfo, playStopSound, forceStopToken);
                var acquired = false;

                try
                {
                    // If the wait is cancelled, the task is not recorded and nothing is released.
                    await _semaphore.WaitAsync(forceStopToken);
                    acquired = true;
                    _anticipationAnimTasks[index].Add(afterStopTask);
                }
                catch (OperationCanceledException)
                {
                }
                finally
                {
                    if (acquired)
                    {
                        _semaphore.Release();
                    }
                }

                // Unlike StopReelAsync, this overload returns only after the reel has stopped and
                // its after-stop sounds have been handled.
                await afterStopTask;
            }
        }

        /// <summary>
        /// Returns once the stop is commanded. The after-stop work keeps running on its own and is
        /// recorded for WaitForStopAsync.
        /// </summary>
        public async Task StopReelAsync(int index, int stopIndex, ReelAnticipationInfo anticipationInfo, bool playStopSound, CancellationToken forceStopToken)
        {
            var reel = Reels[index];
            if (!reel.IsStopped)
            {
                await CommandStopReelAsync(reel, stopIndex, anticipationInfo, forceStopToken);
                PlayAfterStopActions(index, reel, anticipationInfo, playStopSound, forceStopToken);
            }
        }


        public async Task StopReelAsync(int index, IEnumerable<int> winTape, ReelAnticipationInfo anticipationInfo, bool playStopSound, CancellationToken forceStopToken)
        {
            var reel = Reels[index];
            if (!reel.IsStopped)
            {
                await CommandStopReelAsync(reel, winTape, anticipationInfo, forceStopToken);
                PlayAfterStopActions(index, reel, anticipationInfo, playStopSound, forceStopToken);
            }
        }

        private async Task CommandStopReelAsync(ApparatusReel reel, int stopIndex, ReelAnticipationInfo anticipationInfo, CancellationToken forceStopToken)
        {
            // Anticipation is used only when its delay is greater than zero. Otherwise the reel
            // waits the default StopDelay from the client behavior model.
            var needAnticipation = anticipationInfo.Delay > 0;

            if (needAnticipation)
            {
                // The previous reel is found by reel Id minus one, not by position in Reels. If no
                // reel has that Id, anticipation starts at once.
                var prevReel = Reels.FirstOrDefault(r => r.Id == reel.Id - 1);

                if (prevReel != null && !prevReel.IsStopped)
                {
                    // This handler removes itself the first time it runs, so the anticipation
                    // starts only once, when the previous reel stops.
                    void StartAnticipationAction()
                    {
                        prevReel.Stopped -= StartAnticipationAction;
                        PlayAnticipation(reel.GroupId);
                    }

                    prevReel.Stopped += StartAnticipationAction;
                }
                else
                {
                    PlayAnticipation(reel.GroupId);
                }

                // The anticipation is hidden when this reel stops. The handler removes itself, so
                // it does not fire on later spins.
                void StopAnticipationAction()
                {
                    reel.Stopped -= StopAnticipationAction;
                    _anticipatorPresenter.Hide(reel.GroupId);
                }

                reel.Stopped += StopAnticipationAction;
            }

            // Only after the delay is the stop issued. Cancelling the token ends the wait early,
            // and any exception it raises passes to the caller.
            await GameTimer.Wait(needAnticipation ? anticipationInfo.Delay : _clientBehavior.StopDelay, FramePulse, forceStopToken);
            reel.Stop(stopIndex);
        }

        private async Task CommandStopReelAsync(ApparatusReel reel, IEnumerable<int> winTape, ReelAnticipationInfo anticipationInfo, CancellationToken forceStopToken)
        {
            // Same steps as the stop-index overload, except that the reel is stopped with a
            // sequence of symbol positions.
            var needAnticipation = anticipationInfo.Delay > 0;

            if (needAnticipation)
            {
                var prevReel = Reels.FirstOrDefault(r => r.Id == reel.Id - 1);

                if (prevReel != null && !prevReel.IsStopped)
                {
                    void StartAnticipationAction()
                    {
                        prevReel.Stopped -= StartAnticipationAction;
                        PlayAnticipation(reel.GroupId);
                    }

                    prevReel.Stopped += StartAnticipationAction;
                }
                else
                {
                    PlayAnticipation(reel.GroupId);
                }

                void StopAnticipationAction()
                {
                    reel.Stopped -= StopAnticipationAction;
                    _anticipatorPresenter.Hide(reel.GroupId);
                }

                reel.Stopped += StopAnticipationAction;
            }

            await GameTimer.Wait(needAnticipation ? anticipationInfo.Delay : _clientBehavior.StopDelay, FramePulse, forceStopToken);
            reel.Stop(winTape);
        }

        private void PlayAnticipation(int cellGroupId)
        {
            // The anticipation sound is played and the anticipator is shown for that cell group at
            // the same moment.
            _soundModel.GetScatterAnticipationSound().Play(true);
            _anticipatorPresenter.Show(cellGroupId);
        }

        /// <summary>
        /// This method is async void so that callers do not wait on it. It records the task under
        /// the semaphore and then awaits it. Cancellation is caught in both places, so it does not
        /// escape this method.
        /// </summary>
        private async void PlayAfterStopActions(
            int index,
            ApparatusReel reel,
            ReelAnticipationInfo anticipationInfo,
            bool playStopSound,
            CancellationToken forceStopToken)
        {
            var task = PlayAfterStopActionsAsync(index, reel, anticipationInfo, playStopSound, forceStopToken);
            var acquired = false;

            try
            {
                await _semaphore.WaitAsync(forceStopToken);
                acquired = true;
                _anticipationAnimTasks[index].Add(task);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                if (acquired)
                {
                    _semaphore.Release();
                }
            }

            try
            {
                await task;
            }
            catch (OperationCanceledException)
            {
            }
        }

        private async Task PlayAfterStopActionsAsync(int index, ApparatusReel reel, ReelAnticipationInfo anticipationInfo, bool playStopSound, CancellationToken forceStopToken)
        {
            // The stop sound plays each time the reel changes direction while stopping, and only
            // when playStopSound is true.
            void OnDirectionChangedAction()
            {
                if (playStopSound)
                {
                    _soundModel.GetReelStopSound(index).Play(true);
                }
            }

            reel.DirectionChanged += OnDirectionChangedAction;

            // The DirectionChanged handler is removed once the reel stops or the wait is
            // cancelled, so it does not fire on later spins.
            var waitingResult = await TaskUtils.OperationResultFromEvent(a => reel.Stopped += a, a => reel.Stopped -= a, forceStopToken);

            reel.DirectionChanged -= OnDirectionChangedAction;

            // After a cancelled wait or a force stop, the scatter lock sound is skipped.
            if (waitingResult.IsCancelled || forceStopToken.IsCancellationRequested)
            {
                return;
            }

            if (anticipationInfo.PlayScatterLockSound)
            {
                // The lock sound is chosen by the anticipation info's Index, not by the reel
                // position.
                _soundModel.GetScatterLockSound(anticipationInfo.Index).Play(true);
            }
        }

        /// <summary>
        /// Stops all spinning reels at once, with no delay, anticipation or sounds. Reels that are
        /// not spinning are skipped.
        /// </summary>
        public void StopReels(IReadOnlyList<int> stopIndexes)
        {
            for (var i = 0; i < Reels.Length; i++)
            {
                var reel = Reels[i];
                if (reel.IsSpinning)
                {
                    reel.Stop(stopIndexes[i]);
                }
            }
        }
    }

}
