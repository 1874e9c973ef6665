using BB.Assets;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    /// <summary>
    /// A quest item, a view type of its own.
    /// </summary>
    internal interface IStoryTrailQuestItemView : IContentView
    {
    }
}
