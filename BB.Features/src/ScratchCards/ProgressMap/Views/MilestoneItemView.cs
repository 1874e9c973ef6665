/*
 * A milestone marker that shows its state by switching named states on one holder, plays an "anim"
 * state on a separate idle holder, and can show a text label.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.ScratchCards.ProgressMap.Views
{
    class MilestoneItemView : UiControl, IMilestoneItemView
    {
        private readonly IControlComponentHolder _itemStates;
        private readonly IControlComponentHolder _idleStates;
        private readonly AbstractNode _itemText;

        public MilestoneItemView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _itemStates = rootNode.FindById<IControlComponentHolder>("progression_element");
            _idleStates = rootNode.FindById<IControlComponentHolder>("idle");
            // The label is looked up without a type. SetDescription calls it through ?., so the
            // text is skipped when this field is null.
            _itemText = rootNode.FindById("milestone_tf");
        }

        public void SetDescription(string description)
        {
            this._itemText?.ChangeText(description);
        }

        /// <summary>
        /// Maps each view state to a state name: Default to "default", Completed to "complete",
        /// Active to "actual". Any other value throws ArgumentOutOfRangeException.
        /// </summary>
        public void SetItemState(MilestoneItemStateType itemStateType)
        {
            switch (itemStateType)
            {
                case MilestoneItemStateType.Default:
                    _itemStates.ToState("default");
                    break;
                case MilestoneItemStateType.Completed:
                    _itemStates.ToState("complete");
                    break;
                case MilestoneItemStateType.Active:
                    _itemStates.ToState("actual");
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(itemStateType), itemStateType, null);
            }
        }

        /// <summary>
        /// Runs on the same holder as SetItemState, and the returned task lets callers await the
        /// "actual_anim" state.
        /// </summary>
        public Task ActivateAnimationAsync()
        {
            return _itemStates.ToStateAsync("actual_anim");
        }

        /// <summary>
        /// Targets the separate "idle" holder, not the holder used for the item state.
        /// </summary>
        public void Idle()
        {
            _idleStates.ToState("anim");
        }
    }
}
