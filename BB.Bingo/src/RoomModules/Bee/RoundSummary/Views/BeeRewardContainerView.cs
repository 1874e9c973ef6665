/*
 * One row of Bee rewards in the round summary. It holds an icon added with scaling into the row's
 * "icon_ph", a comma-separated count, and a hide transition returned as an action for the caller
 * to run.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.Bee.RoundSummary.Views
{
    internal class BeeRewardContainerView : UiControl, IBeeRewardContainerView
    {
        private readonly ContainerNode _summaryRowNode;
        private readonly AbstractTextRendererNode _textNode;
        private readonly IControlComponentHolder _rewardContainerStates;

        public BeeRewardContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The icon placeholder is looked up inside "summary_row", the same node whose states
            // drive hiding.
            _summaryRowNode = _rootNode.FindById<ContainerNode>("summary_row").FindById<ContainerNode>("icon_ph");
            _textNode = _rootNode.FindById<AbstractTextRendererNode>("value_tf");
            _rewardContainerStates = rootNode.FindById<IControlComponentHolder>("summary_row");
        }

        public void SetReward(IContentView rewardView)
        {
            _summaryRowNode.AddWithScaling(rewardView);
        }

        public void SetCount(long count)
        {
            // The ?? "" makes the text empty if the formatter returns null.
            _textNode.SetText((count).ToCommaSeparatedString() ?? "");
        }

        public AbstractAction GetHideAction()
        {
            // Returned rather than run, so the caller decides when the "hide" state plays and can
            // wait for it.
            return _rewardContainerStates.ChangeStateAndWait("hide");
        }
    }
}
