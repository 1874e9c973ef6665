/*
 * Declares a reward label whose Change and Play animations are returned as actions, so callers
 * decide when to run or sequence them.
 */
using BB.Assets;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Actions;
using Monosyne.Scene.V3.Actions.Interval;
using Monosyne.Tools;

namespace BB.Bingo.RoomModules.Hammer.RoundSummary.Views
{
    /// <summary>
    /// Small reward label on the summary screen.
    /// </summary>
    public interface IHammerSummarySmallRewardView : IContentView
    {
        /// <summary>
        /// Settable here, unlike the read-only text node of the mini-game small reward view.
        /// </summary>
        AbstractTextRendererNode TextNode { get; set; }

        AbstractAction Change();

        AbstractAction Play();

        void SetRewardText(string text);
    }
}
