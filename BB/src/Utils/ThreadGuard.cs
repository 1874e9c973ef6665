/*
 * Tells which thread is running by comparing the current managed thread id with the ids of the
 * main and game thread environments, and asserts that a method runs on an expected thread. A
 * failed check throws a GuardException, but checks run only while IsEnabled is set, and it starts
 * unset.
 */
using System;
using Monosyne.Threading;

namespace BB.Utils
{
    public class ThreadGuard : IThreadGuard
    {
        private readonly IThreadEnvironment _mainThread;
        private readonly IThreadEnvironment _gameThread;

        private bool _isEnabled;

        public ThreadGuard(IThreadEnvironment mainThread, IThreadEnvironment gameThread)
        {
            _mainThread = mainThread;
            _gameThread = gameThread;
        }

        // For client without multithreading, pass a single game/main thread
        public ThreadGuard(IThreadEnvironment gameThread)
        {
            // Both fields hold the same environment, so GetThreadType reports Game for that thread
            // and EnsureThread accepts it as Main or Game.
            _mainThread = gameThread;
            _gameThread = gameThread;
        }

        public ThreadType GetThreadType()
        {
            var currentManagedThreadId = System.Environment.CurrentManagedThreadId;
            // The game thread is checked first, so when both environments share a thread id the
            // answer is Game.
            if (currentManagedThreadId == _gameThread.ManagedThreadId)
            {
                return ThreadType.Game;
            }

            if (currentManagedThreadId == _mainThread.ManagedThreadId)
            {
                return ThreadType.Main;
            }

            // Something else is calling
            return ThreadType.Background;
        }

        public void EnsureThread(ThreadType threadType, string additionalMessage = "")
        {
            if (!IsEnabled)
                return;

            var currentManagedThreadId = System.Environment.CurrentManagedThreadId;

            switch (threadType)
            {
                case ThreadType.Game:
                    Guard.IsTrue(_gameThread.ManagedThreadId == currentManagedThreadId, "Method should be called on Game thread: " + additionalMessage);
                    break;
                case ThreadType.Main:
                    Guard.IsTrue(_mainThread.ManagedThreadId == currentManagedThreadId, "Method should be called on Main thread: " + additionalMessage);
                    break;
                case ThreadType.Background:
                    // Passes only on a thread that is neither main nor game; a value outside the
                    // three cases is not checked at all.
                    Guard.IsTrue(currentManagedThreadId != _mainThread.ManagedThreadId &&
                                 currentManagedThreadId != _gameThread.ManagedThreadId, "Method should be called on Background thread: " + additionalMessage);
                    break;
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => _isEnabled = value;
        }

        public enum ThreadType
        {
            Main = 0,
            Game = 1,
            Background = 2,
            /// <summary>
            /// These aliases share the numeric values of Main and Background, so EnsureThread
            /// treats them the same.
            /// </summary>
            UNITY_MAIN_THREAD = Main,
            // The map's sections manager (BB.App Map/Sections) names the view thread so.
            Unity = Main,
            NewBackground = Background
        }
    }
}
