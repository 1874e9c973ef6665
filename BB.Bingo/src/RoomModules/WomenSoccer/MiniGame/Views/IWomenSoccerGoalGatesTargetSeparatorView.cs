/*
 * Content view for a gate separator, placed through a float progress.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal interface IWomenSoccerGoalGatesTargetSeparatorView : IContentView
    {
        void SetProgress(float progress);
    }
}
