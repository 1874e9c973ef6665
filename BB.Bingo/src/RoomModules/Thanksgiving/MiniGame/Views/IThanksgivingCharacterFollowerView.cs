/*
 * Follower view contract with start-run, run and stop-run states and a settable position.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingCharacterFollowerView : IContentView, IDisposableOwner
    {
        void SetStateStartRun();
        void SetStateRun();
        void SetStateStopRun();
        void SetPosition(Vector2D position);
    }
}
