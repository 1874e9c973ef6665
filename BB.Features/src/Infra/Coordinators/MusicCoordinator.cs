/*
 * Coordinates music playbacks as a stack kept in a list: registering pauses the playback on top,
 * and removing the top entry resumes the one beneath it. Each registration is a disposable handle
 * whose Dispose clears its playback and calls back into the coordinator once. Unregister on the
 * coordinator just disposes the handle. The list is guarded by a lock on itself.
 * MusicPlaybackExtensions adds a separate scoped pause that resumes on dispose.
 */
using System;

using System.Collections.Generic;
using Core.Utils;

namespace BB.Features.Infra.Coordinators
{
    public class MusicCoordinator : IMusicCoordinator
    {
        /// <summary>
        /// Top of the stack; this is -1 when the list is empty, so callers check Count first.
        /// </summary>
        private int LastIndex
        {
            get { return _registrationsList.Count - 1; }
        }

        public IMusicPlaybackRegistration RegisterPlayback(IMusicPlayback playback)
        {
            if (playback == null)
                throw new ArgumentNullException("playback");

            var registration = new PlaybackRegistration(playback, Unregister);
            Register(registration);
            return registration;
        }

        public IMusicPlaybackRegistration RegisterUncontrolledPlayback()
        {
            // Registers a playback whose Pause and Resume do nothing; it sits on top and keeps the
            // previous playback paused until it is disposed.
            return RegisterPlayback(new UncontrolledPlayback());
        }

        public void Unregister(IMusicPlaybackRegistration playbackRegistration)
        {
            // Dispose invokes the handle's callback into the private Unregister. A second call
            // finds the callback cleared and does nothing more.
            playbackRegistration.Dispose();
        }

        private readonly List<PlaybackRegistration> _registrationsList =
            new List<PlaybackRegistration>();

        private void Register(PlaybackRegistration registration)
        {
            lock (_registrationsList)
            {
                if (_registrationsList.Count > 0)
                {
                    // Example: with A on top, registering B pauses A and B becomes the top. The
                    // new playback itself is not started here.
                    _registrationsList[LastIndex].Playback.Pause();
                }
                _registrationsList.Add(registration);
            }
        }

        private void Unregister(PlaybackRegistration registration)
        {
            lock (_registrationsList)
            {
                // This is decided before removal, because only removing the top entry resumes the
                // next one. Example: with stack A,B,C, removing B changes nothing audible;
                // removing C afterwards resumes A.
                var isLastCorrentlyPlaying = (_registrationsList.Count > 0) && (registration == _registrationsList[LastIndex]);
                _registrationsList.Remove(registration);
                if ((_registrationsList.Count > 0) & isLastCorrentlyPlaying)
                {
                    // Runs only when the removed entry was the top and something remains beneath
                    // it.
                    _registrationsList[LastIndex].Playback.Resume();
                }
            }
        }
        private sealed class PlaybackRegistration : IMusicPlaybackRegistration
        {
            private Action<PlaybackRegistration> _onDisposeAction;

            public PlaybackRegistration(IMusicPlayback playback, Action<PlaybackRegistration> onDisposeAction)
            {
                Playback = playback;
                _onDisposeAction = onDisposeAction;
            }

            public IMusicPlayback Playback { get; private set; }

            public void Dispose()
            {
                // Cleared before the callback, so the disposed handle drops its playback; the
                // coordinator only calls Pause or Resume on entries still in the list.
                Playback = null;
                _onDisposeAction?.Invoke(this);

                // Nulling the callback makes later Dispose calls skip the coordinator.
                _onDisposeAction = null;
            }
        }

        private sealed class UncontrolledPlayback : IMusicPlayback
        {
            public void Pause()
            {
            }

            public void Resume()
            {
            }
        }
    }

    public static class MusicPlaybackExtensions
    {
        /// <summary>
        /// Pauses immediately and returns a handle whose Dispose calls Resume, for use in a using
        /// block. This does not go through the coordinator's stack.
        /// </summary>
        public static IDisposable PauseResume(this IMusicPlayback musicPlayback)
        {
            musicPlayback.Pause();

            return new Disposable(musicPlayback.Resume);
        }
    }
}
