using BB.Assets;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    /// <summary>
    /// The map milestone shown when a trivia milestone has no ticket reward.
    /// </summary>
    public interface ITriviaDefaultMilestoneView : IContentView
    {
    }
}
