/*
 * A disposable reward box that takes a reward view with text. It returns fly-out and hide interval
 * actions for the caller to run.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;
namespace BB.Bingo.RoomModules.Pirate.RoundSummary.Views {
    public interface IPirateRewardBoxView : IContentView, IDisposableOwner {
        void SetReward(IContentView view, string text);
        AbstractIntervalAction GetFlyOutAction();
        AbstractIntervalAction GetHideAction();
    }
}
