/*
 * Contract for a small hammer reward view with a text node and text setter; Show and Hide return
 * actions, but Fly returns nothing, so it cannot be chained as an action.
 */
using BB.Assets;
using Monosyne.Actions;
using Monosyne.ArraysExtensions;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Actions;
using Monosyne.Scene.V3.Actions.Interval;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views
{
    public interface IHammerSmallRewardView : IContentView
    {
        AbstractTextRendererNode TextNode { get; }

        void SetRewardText(string text);

        AbstractAction Show();

        void Fly();

        AbstractAction Hide();
    }
}
