/*
 * Shows the progressive goal popup. WithProgressData writes the current value into the text slot
 * of the reached level, fills each reward text by index, and switches the root to an animated or
 * static state for that level. Both the close and continue buttons end the popup with no value.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Views;
using BB.Utils;
using BB.Utils.Performance.VerboseLogging;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Slots.Common.Flow.Modules.BonusSpin.Views;

namespace BB.Slots.Features.PickGames.Views
{
    [LogExceptionsInNearbyAssembly] //reels support logs
    [SlotResource(SlotPackages.Popups, "progressive_goal.object")]
    internal class ProgressiveGoalPopupView : Popup<Unit>, IProgressiveGoalPopupView
    {
        public void WithProgressData(PersonalProgressV2 model, bool nextLevelAchieved)
        {
            // Level is one-based here while the text nodes are zero-based, so level 2 writes into
            // "tf_progressive_item_1".
            _rootNode
                .FindById<ContainerNode>($"tf_progressive_item_{model.Level - 1}")
                .ChangeText(model.CurrentValue.ToCommaSeparatedString());

            // Reward i goes to "tf_progressive_{i}", so the layout needs one such text node for
            // each reward.
            model.Rewards.ForEach((r, i) =>
                _rootNode.FindById<AbstractTextRendererNode>($"tf_progressive_{i}")
                    .ChangeText(r.Value.ToCommaSeparatedString()));

            if (_rootNode is ControlNode controlNode)
            {
                // Level 2 selects "progressive_2" when the next level was just achieved and
                // "progressive_2_static" otherwise. A root that is not a ControlNode gets no state
                // change.
                controlNode.ToState(nextLevelAchieved
                    ? $"progressive_{model.Level}"
                    : $"progressive_{model.Level}_static");
            }
        }

        private void Close()
        {
            DoClose(Unit.Nothing);
        }

        protected override void OnDispose()
        {
            _buttonClose.Clicked -= Close;
            _buttonContinue.Clicked -= Close;
            base.OnDispose();
        }

        public ProgressiveGoalPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode, contentManager)
        {
            _buttonClose = rootNode.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("btn_close");
            _buttonContinue = rootNode.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("btn_start");

            _buttonClose.Clicked += Close;
            _buttonContinue.Clicked += Close;
        }
        
        private readonly Monosyne.Scene.V3.Widgets.ButtonNode _buttonClose;
        private readonly Monosyne.Scene.V3.Widgets.ButtonNode _buttonContinue;
    }
}
