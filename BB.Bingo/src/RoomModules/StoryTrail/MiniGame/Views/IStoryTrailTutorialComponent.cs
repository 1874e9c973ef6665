/*
 * Tutorial component contract: set the player name, then await a cancellable tutorial whose bubble
 * duration is given in milliseconds.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailTutorialComponent
    {
        void SetPlayerName(string playerName);

        Task ShowTutorialAsync(int tutorialBubbleDurationMs, CancellationToken token);
    }
}
