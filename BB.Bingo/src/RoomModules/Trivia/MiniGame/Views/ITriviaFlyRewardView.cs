/*
 * Describes a fly reward view whose fly animation can be started and stopped.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    internal interface ITriviaFlyRewardView : IContentView, IDisposableOwner
    {
        void StartFlyAnimation();

        void StopFlyAnimation();
    }
}
