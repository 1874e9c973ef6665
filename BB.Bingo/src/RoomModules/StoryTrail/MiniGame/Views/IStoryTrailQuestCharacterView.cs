using BB.Assets;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    /// <summary>
    /// The quest's character, a view type of its own.
    /// </summary>
    internal interface IStoryTrailQuestCharacterView : IContentView
    {
    }
}
