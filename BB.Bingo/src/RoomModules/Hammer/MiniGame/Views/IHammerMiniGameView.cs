/*
 * Contract for the hammer mini-game screen. It joins the shared mini-game view, a content view
 * yielding a Monosyne.Unit result and a warning-timer view. It adds the button, container nodes
 * for the eggs progress bar, ladder, dragon and rewards, a big-win action built from current and
 * previous reward text, and a call hiding the push arrow.
 */
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.MiniGame.Timer;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Bb.Widgets;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views
{
    public interface IHammerMiniGameView : IBingoMiniGameView, IContentViewWithResult<Monosyne.Unit>, IWarningTimerView
    {
        ButtonNode Button { get; }

        ContainerNode EggsProgressBarNode { get; }

        ContainerNode LadderNode { get; }

        ContainerNode DragonNode { get; }

        ContainerNode RewardsHole { get; }

        AbstractAction GetBigWinAction(string currentRewardText, string oldRewardText);

        void HidePushArrow();
    }
}
