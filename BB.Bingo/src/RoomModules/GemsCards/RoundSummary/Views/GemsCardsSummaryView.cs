/*
 * Round summary part that shows the gem balance before and after the round, plus the amount
 * collected. The previous balance is derived from the current one and the delta, and the increase
 * animation is handed out as an action for a caller to run.
 */
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.GemsCards.RoundSummary.Views
{
    internal class GemsCardsSummaryView : RoundSummaryPartialViewBase, IGemsCardsSummaryView
    {
        private const string PlayState = "play";
        private const string OldTextNode1Id = "tf_old_1";
        private const string OldTextNode2Id = "tf_old_2";
        private const string CurrentTextNodeId = "tf_new";
        private const string CollectedTextNodeId = "tf_got";
        private const string StatesNodeId = "item_summary";

        private readonly AbstractTextRendererNode _oldTextNode1;
        private readonly AbstractTextRendererNode _oldTextNode2;
        private readonly AbstractTextRendererNode _currentTextNode;
        private readonly AbstractTextRendererNode _collectedTextNode;
        private readonly IControlComponentHolder _stateChangeNode;

        public GemsCardsSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _oldTextNode1 = rootNode.FindById<AbstractTextRendererNode>(OldTextNode1Id);
            _oldTextNode2 = rootNode.FindById<AbstractTextRendererNode>(OldTextNode2Id);
            _currentTextNode = rootNode.FindById<AbstractTextRendererNode>(CurrentTextNodeId);
            _collectedTextNode = rootNode.FindById<AbstractTextRendererNode>(CollectedTextNodeId);
            // The state holder is looked up through the base's root node field, while the text
            // nodes use the constructor argument.
            _stateChangeNode = _rootNode.FindById<IControlComponentHolder>(StatesNodeId);
        }

        public AbstractAction GetIncreaseGemsAction()
        {
            // Returned rather than played here, so the caller decides when the play state runs
            // within the summary sequence.
            return StateUtils.ChangeStateAndWait(_stateChangeNode, PlayState);
        }

        public void SetValues(int delta, int current)
        {
            // The old balance is current minus delta, written to both old fields. For example,
            // delta 5 and current 20 show 15 as old, 20 as new and 5 as collected.
            _oldTextNode1.SetText((current - delta).ToCommaSeparatedString());
            _oldTextNode2.SetText((current - delta).ToCommaSeparatedString());
            _currentTextNode.SetText(current.ToCommaSeparatedString());
            _collectedTextNode.SetText(delta.ToCommaSeparatedString());
        }
    }
}
