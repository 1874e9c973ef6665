/*
 * Shows one numbered question slot in the trivia progress rack and drives its look by sending
 * named events to the state machine of the inner indicator node. Callers first set the slot's
 * number, then call UpdateRelativeProgress with the count of answered questions. The slot picks a
 * filled, current or default state by comparing that count with its own number. The overload that
 * takes a reward view also hosts that view in the milestone placeholder and keeps it. While a
 * reward is held, the answered, tier and current animations use the box variants of each state.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features;
using BB.Features.Utils;
using BB.MonosyneExt;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using PackageAttributes;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    [SceneResource("external/features/bingo_modules/new_trivia_external/minigame", "indicator_states_10_MC")]
    internal class QuestionIndicatorView : UiControl, IQuestionIndicatorView
    {
        /// <summary>
        /// One-based position of this slot among the questions of a tier, compared against progress
        /// to choose a state.
        /// </summary>
        private int _number;
        /// <summary>
        /// Reward view hosted in the milestone placeholder, or null when the slot has no milestone;
        /// its presence alone selects the box event variants.
        /// </summary>
        private IContentView _milestoneReward;

        private BoundsLayoutElementNode _indicator;
        private ControlNode _indicator_indicator;
        private BitmapTextNode _btn_txt;
        private RenderStatesNode _milestone_ph;
        private ControlNode _fly_out_ph;

        public QuestionIndicatorView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) { }

        private bool IsRewardActive => _milestoneReward != null;
        public BoundsLayoutElementNode LayoutElement => _indicator;
        public AbstractNode FlyRewardPointNode => _fly_out_ph;

        /// <summary>
        /// Stores the number for later progress comparisons and shows it as text on the button
        /// label.
        /// </summary>
        public void SetNumber(int number)
        {
            _number = number;
            _btn_txt.SetText(_number.ToString());
        }

        /// <summary>
        /// Drops any hosted reward first, so a slot that had a milestone returns to the plain event
        /// set. With number 3: progress 3 or more gives filled, progress 2 gives current (the next
        /// question to answer), and progress 0 or 1 gives default.
        /// </summary>
        public void UpdateRelativeProgress(int progress)
        {
            RemoveMilestoneReward();
            if (_number <= progress)
            {
                Indicator_indicator_Filled();
            }
            else if (_number == progress + 1)
            {
                Indicator_indicator_Current();
            }
            else
            {
                Indicator_indicator_Default();
            }
        }

        /// <summary>
        /// Removes the previous reward before adding the new one, so the placeholder never holds
        /// two reward views. The comparisons match the plain overload but send box_filled,
        /// box_current or box_default instead.
        /// </summary>
        public void UpdateRelativeProgress(int progress, IContentView milestoneRewardView)
        {
            RemoveMilestoneReward();
            _milestone_ph.AddWithScalingAndExpandContainerHorizontally(milestoneRewardView);
            _milestoneReward = milestoneRewardView;
            if (_number <= progress)
            {
                Indicator_indicator_BoxFilled();
            }
            else if (_number == progress + 1)
            {
                Indicator_indicator_BoxCurrent();
            }
            else
            {
                Indicator_indicator_BoxDefault();
            }
        }

        /// <summary>
        /// Raises the indicator to the highest possible draw order for the duration of the fill
        /// animation, then puts back the saved value once the animation task completes.
        /// </summary>
        public async Task ToAnsweredAnimAsync()
        {
            var drawOrder = _indicator.DrawOrder;
            _indicator.DrawOrder = int.MaxValue;
            if (IsRewardActive)
            {
                await Indicator_indicator_BoxFill_Async();
            }
            else
            {
                await Indicator_indicator_Fill_Async();
            }
            _indicator.DrawOrder = drawOrder;
        }

        /// <summary>
        /// Returns the animation task without awaiting it, so a caller can start several slots'
        /// tier animations and overlap them.
        /// </summary>
        public Task ToTierAnimAsync()
        {
            return IsRewardActive ? Indicator_indicator_BoxTier_Async() : Indicator_indicator_Tier_Async();
        }

        public Task ToTierCurrentAnimAsync()
        {
            return IsRewardActive ? Indicator_indicator_BoxCurrentTier_Async() : Indicator_indicator_CurrentTier_Async();
        }

        /// <summary>
        /// Switches straight to the current state with no animation, choosing the box variant when
        /// a reward is hosted.
        /// </summary>
        public void ToCurrent()
        {
            if (IsRewardActive)
            {
                Indicator_indicator_BoxCurrent();
            }
            else
            {
                Indicator_indicator_Current();
            }
        }

        /// <summary>
        /// Detaches the hosted reward from its parent node and clears the field, which turns
        /// IsRewardActive back to false.
        /// </summary>
        private void RemoveMilestoneReward()
        {
            if (IsRewardActive)
            {
                _milestoneReward.RemoveFromParent();
                _milestoneReward = null;
            }
        }

        /// <summary>
        /// Each event comes as a pair: the plain form sends the event to the state machine and
        /// returns at once, and the Async form returns the task from SendEventAsync for the same
        /// event.
        /// </summary>
        private void Indicator_indicator_Default()
        {
            _indicator_indicator.StateMachine.SendEvent("default");
        }

        private Task Indicator_indicator_Default_Async()
        {
            return SendEventAsync(_indicator_indicator, "default");
        }

        private void Indicator_indicator_Current()
        {
            _indicator_indicator.StateMachine.SendEvent("current");
        }

        private Task Indicator_indicator_Current_Async()
        {
            return SendEventAsync(_indicator_indicator, "current");
        }

        private void Indicator_indicator_CurrentTier()
        {
            _indicator_indicator.StateMachine.SendEvent("current_tier");
        }

        private Task Indicator_indicator_CurrentTier_Async()
        {
            return SendEventAsync(_indicator_indicator, "current_tier");
        }

        private void Indicator_indicator_Fill()
        {
            _indicator_indicator.StateMachine.SendEvent("fill");
        }

        private Task Indicator_indicator_Fill_Async()
        {
            return SendEventAsync(_indicator_indicator, "fill");
        }

        private void Indicator_indicator_Filled()
        {
            _indicator_indicator.StateMachine.SendEvent("filled");
        }

        private Task Indicator_indicator_Filled_Async()
        {
            return SendEventAsync(_indicator_indicator, "filled");
        }

        private void Indicator_indicator_Tier()
        {
            _indicator_indicator.StateMachine.SendEvent("tier");
        }

        private Task Indicator_indicator_Tier_Async()
        {
            return SendEventAsync(_indicator_indicator, "tier");
        }

        private void Indicator_indicator_BoxDefault()
        {
            _indicator_indicator.StateMachine.SendEvent("box_default");
        }

        private Task Indicator_indicator_BoxDefault_Async()
        {
            return SendEventAsync(_indicator_indicator, "box_default");
        }

        private void Indicator_indicator_BoxCurrent()
        {
            _indicator_indicator.StateMachine.SendEvent("box_current");
        }

        private Task Indicator_indicator_BoxCurrent_Async()
        {
            return SendEventAsync(_indicator_indicator, "box_current");
        }

        private void Indicator_indicator_BoxFill()
        {
            _indicator_indicator.StateMachine.SendEvent("box_fill");
        }

        private Task Indicator_indicator_BoxFill_Async()
        {
            return SendEventAsync(_indicator_indicator, "box_fill");
        }

        private void Indicator_indicator_BoxFilled()
        {
            _indicator_indicator.StateMachine.SendEvent("box_filled");
        }

        private Task Indicator_indicator_BoxFilled_Async()
        {
            return SendEventAsync(_indicator_indicator, "box_filled");
        }

        private void Indicator_indicator_BoxTier()
        {
            _indicator_indicator.StateMachine.SendEvent("box_tier");
        }

        private Task Indicator_indicator_BoxTier_Async()
        {
            return SendEventAsync(_indicator_indicator, "box_tier");
        }

        private void Indicator_indicator_BoxCurrentTier()
        {
            _indicator_indicator.StateMachine.SendEvent("box_current_tier");
        }

        private Task Indicator_indicator_BoxCurrentTier_Async()
        {
            return SendEventAsync(_indicator_indicator, "box_current_tier");
        }

        /// <summary>
        /// Each lookup searches inside the node found just before it, so the order matters: the
        /// control node with id "indicator" is looked up inside the layout node of the same id.
        /// Text, milestone and fly-out placeholders all sit under that inner control.
        /// </summary>
        protected override void InitializeComponents()
        {
            _indicator = _rootNode.FindById<BoundsLayoutElementNode>("indicator");
            _indicator_indicator = _indicator.FindById<ControlNode>("indicator");
            _btn_txt = _indicator_indicator.FindById<BitmapTextNode>("btn_txt");
            _milestone_ph = _indicator_indicator.FindById<RenderStatesNode>("milestone_ph");
            _fly_out_ph = _indicator_indicator.FindById<ControlNode>("fly_out_ph");
            base.InitializeComponents();
        }
    }
}
