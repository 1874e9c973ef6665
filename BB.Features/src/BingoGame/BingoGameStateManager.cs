/*
 * Holds the user's current bingo state, which callers set and read, and resets it to Undefined
 * whenever the scene holder reports a scene change. The constructor subscribes to SceneChanged and
 * Dispose unsubscribes, so an instance that is never disposed stays referenced by the scene
 * holder.
 */
using System;
using BB.Features.Utils;

namespace BB.Features.BingoGame
{
    public class BingoGameStateManager : IBingoGameStateManager, IDisposable
    {
        private readonly ISceneHolder _sceneHolder;
        private BingoUserState _currentUserState;

        public BingoGameStateManager(ISceneHolder sceneHolder)
        {
            _sceneHolder = sceneHolder;
            _sceneHolder.SceneChanged += SceneHolderOnSceneChanged;
        }

        public void SetUserState(BingoUserState state)
        {
            _currentUserState = state;
        }

        public BingoUserState GetCurrentUserState()
        {
            return _currentUserState;
        }

        public void Dispose()
        {
            _sceneHolder.SceneChanged -= SceneHolderOnSceneChanged;
        }

        private void SceneHolderOnSceneChanged(SceneType _)
        {
            _currentUserState = BingoUserState.Undefined;
        }
    }
}
