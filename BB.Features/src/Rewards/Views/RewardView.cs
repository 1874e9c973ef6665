/*
 * Drives a reward widget's layout through a scene state machine. RewardViewBase.Configure hands
 * this class a caption string and a layout type. The caption's character count and that type
 * together select one named event, which is sent to the "rewards" control. The element view is
 * placed into a placeholder, and the control's bounds are then copied from the size node. All four
 * nodes are resolved by id in InitializeComponents, which must run before ElementSize, SetText or
 * SetElementView is used. Each state event also has an awaitable variant that returns the
 * transition task.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Rewards.Views
{
    [SceneResource("builtin/features/elements/rewards", "rewards.object")]
    public class RewardView : RewardViewBase
    {
        /// <summary>
        /// Control whose state machine receives every layout event; the other three nodes are found
        /// beneath it.
        /// </summary>
        private ControlNode _rewards;
        private ContainerNode _reward_size;
        private ContainerNode _element_placeholder;
        private BitmapTextNode _txt_amount;

        public RewardView(ContainerNode rootNode, 
                          IHierarchicContentManager contentManager,
                          IRewardViewFactory rewardViewFactory,
                          IRewardDescriptionTextCreator rewardDescriptionTextCreator)
            : base(rootNode, contentManager, rewardViewFactory, rewardDescriptionTextCreator)
        { }

        /// <summary>
        /// Read by the base class and passed to the reward view factory as Size, so created
        /// elements match the placeholder; the placeholder is only set once InitializeComponents
        /// has run.
        /// </summary>
        public override Size ElementSize => _element_placeholder.BoundingRect.Size();

        /// <summary>
        /// Configure calls this last, after the state and text are set, so the bounds copied below
        /// reflect the layout state already chosen.
        /// </summary>
        protected override void SetElementView(IContentView view)
        {
            _element_placeholder.AddWithScaling(view);
            Content.BoundingRect = _reward_size.BoundingRect; // update UiControl inner bounds
        }

        protected override void SetText(string text)
        {
            _txt_amount.SetText(text);
        }

        /// <summary>
        /// elementsCount is the caption's character count from Configure, not a number of items;
        /// e.g. "x12" gives 3. Short also serves as the fallback for any type not listed.
        /// </summary>
        protected override void SetViewState(int elementsCount, RewardViewType type)
        {
            switch (type)
            {
                case RewardViewType.Medium:
                    SetMediumReward(elementsCount);
                    break;
                case RewardViewType.Long:
                    SetLongReward(elementsCount);
                    break;
                default:
                    SetShortReward(elementsCount);
                    break;
            }
        }

        /// <summary>
        /// The Long layout has only two states: "long_ph" for empty text and "long_ph_txt" for any
        /// length; e.g. AsFreeRoundPerMode with amount 3 sends "x3", length 2, so long_ph_txt is
        /// chosen.
        /// </summary>
        private void SetLongReward(int elementsCount)
        {
            if (elementsCount == 0)
            {
                Rewards_LongPh();
                return;
            }

            Rewards_LongPhTxt();
        }

        /// <summary>
        /// Buckets by text length: 0, 1 and 2 each have their own state, 3 to 5 share
        /// "medium_more", and 6 or more go to "medium_extended"; e.g. a 7-character caption picks
        /// medium_extended.
        /// </summary>
        private void SetMediumReward(int elementsCount)
        {
            switch (elementsCount)
            {
                case 0:
                    Rewards_MediumNoText();
                    break;
                case 1:
                    Rewards_MediumSingle();
                    break;
                case 2:
                    Rewards_MediumDouble();
                    break;
                case 3:
                case 4:
                case 5:
                    Rewards_MediumMore();
                    break;
                default:
                    Rewards_MediumExtended();
                    break;
            }
        }

        /// <summary>
        /// Same buckets as SetMediumReward, using the names without the medium prefix: a
        /// 4-character caption sends "more", an empty one "no_text".
        /// </summary>
        private void SetShortReward(int elementsCount)
        {
            switch (elementsCount)
            {
                case 0:
                    Rewards_NoText();
                    break;
                case 1:
                    Rewards_Single();
                    break;
                case 2:
                    Rewards_Double();
                    break;
                case 3:
                case 4:
                case 5:
                    Rewards_More();
                    break;
                default:
                    Rewards_Extended();
                    break;
            }
        }

        /// <summary>
        /// Each helper sends one fixed event name, which must match an event that the "rewards"
        /// control's state machine handles.
        /// </summary>
        private void Rewards_NoText()
        {
            _rewards.StateMachine.SendEvent("no_text");
        }

        /// <summary>
        /// Awaitable form of the same transition; the returned task comes from SendEventAsync on
        /// the same control.
        /// </summary>
        private Task Rewards_NoText_Async()
        {
            return SendEventAsync(_rewards, "no_text");
        }

        private void Rewards_Single()
        {
            _rewards.StateMachine.SendEvent("single");
        }

        private Task Rewards_Single_Async()
        {
            return SendEventAsync(_rewards, "single");
        }

        private void Rewards_Double()
        {
            _rewards.StateMachine.SendEvent("double");
        }

        private Task Rewards_Double_Async()
        {
            return SendEventAsync(_rewards, "double");
        }

        private void Rewards_More()
        {
            _rewards.StateMachine.SendEvent("more");
        }

        private Task Rewards_More_Async()
        {
            return SendEventAsync(_rewards, "more");
        }

        private void Rewards_Extended()
        {
            _rewards.StateMachine.SendEvent("extended");
        }

        private Task Rewards_Extended_Async()
        {
            return SendEventAsync(_rewards, "extended");
        }

        private void Rewards_LongPh()
        {
            _rewards.StateMachine.SendEvent("long_ph");
        }

        private Task Rewards_LongPh_Async()
        {
            return SendEventAsync(_rewards, "long_ph");
        }

        private void Rewards_LongPhTxt()
        {
            _rewards.StateMachine.SendEvent("long_ph_txt");
        }

        private Task Rewards_LongPhTxt_Async()
        {
            return SendEventAsync(_rewards, "long_ph_txt");
        }

        private void Rewards_MediumNoText()
        {
            _rewards.StateMachine.SendEvent("medium_no_text");
        }

        private Task Rewards_MediumNoText_Async()
        {
            return SendEventAsync(_rewards, "medium_no_text");
        }

        private void Rewards_MediumSingle()
        {
            _rewards.StateMachine.SendEvent("medium_single");
        }

        private Task Rewards_MediumSingle_Async()
        {
            return SendEventAsync(_rewards, "medium_single");
        }

        private void Rewards_MediumDouble()
        {
            _rewards.StateMachine.SendEvent("medium_double");
        }

        private Task Rewards_MediumDouble_Async()
        {
            return SendEventAsync(_rewards, "medium_double");
        }

        private void Rewards_MediumMore()
        {
            _rewards.StateMachine.SendEvent("medium_more");
        }

        private Task Rewards_MediumMore_Async()
        {
            return SendEventAsync(_rewards, "medium_more");
        }

        private void Rewards_MediumExtended()
        {
            _rewards.StateMachine.SendEvent("medium_extended");
        }

        private Task Rewards_MediumExtended_Async()
        {
            return SendEventAsync(_rewards, "medium_extended");
        }

        /// <summary>
        /// Lookups go from parent to child, so the scene must nest reward_size under rewards, and
        /// both element_placeholder and txt_amount under reward_size; the fields are assigned
        /// before base.InitializeComponents runs.
        /// </summary>
        protected override void InitializeComponents()
        {
            _rewards = _rootNode.FindById<ControlNode>("rewards");
            _reward_size = _rewards.FindById<ContainerNode>("reward_size");
            _element_placeholder = _reward_size.FindById<ContainerNode>("element_placeholder");
            _txt_amount = _reward_size.FindById<BitmapTextNode>("txt_amount");

            base.InitializeComponents();
        }
    }
}
