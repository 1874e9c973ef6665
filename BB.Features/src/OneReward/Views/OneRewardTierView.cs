/*
 * Turns a tier or boost value into one event name and sends it to the state machine of a single
 * scene node, which is looked up once in InitializeComponents. SetTier and SetBoostType each pick
 * one private sender, and every sender targets the same _trs_status field, so whichever call came
 * last decides what the icon shows. The field stays null until InitializeComponents assigns it, so
 * a sender called before then would fail on the null node. Each event name has a synchronous
 * sender and an unused Task-returning twin that passes the same name to SendEventAsync.
 */
namespace BB.Features.OneReward.Views
{
    using System.Threading.Tasks;

    using BB.Assets;

    using ContentSystem.Scenes;

    using Monosyne.Content;
    using Monosyne.Fsm;
    using Monosyne.Scene.V3;

    using PackageAttributes;

    /// <summary>
    /// Drives the "trs_status" node's state machine by event names. These names must match the
    /// states defined in the scene resource.
    /// </summary>
    [SceneResource("builtin/features/elements/status_icons")]
    public class OneRewardTierView : UiControl, IOneRewardTierView
    {
        /// <summary>
        /// Assigned only in InitializeComponents; every sender in this class reads this one node.
        /// </summary>
        private ControlNode _trs_status;

        /// <summary>
        /// Does nothing itself; the node lookup happens in the InitializeComponents override.
        /// </summary>
        public OneRewardTierView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// Example: Gold sends "gold". A value outside the seven listed tiers, such as one cast
        /// from an unexpected status id, sends "default".
        /// </summary>
        public void SetTier(OneRewardTier tier)
        {
            // Any tier not listed falls back to the "default" state.
            switch (tier)
            {
                case OneRewardTier.Bronze:
                    Trs_status_Bronze();
                    break;
                case OneRewardTier.Silver:
                    Trs_status_Silver();
                    break;
                case OneRewardTier.Gold:
                    Trs_status_Gold();
                    break;
                case OneRewardTier.Platinum:
                    Trs_status_Platinum();
                    break;
                case OneRewardTier.Diamond:
                    Trs_status_Diamond();
                    break;
                case OneRewardTier.RoyalDiamond:
                    Trs_status_RoyalDiamond();
                    break;
                case OneRewardTier.BlackDiamond:
                    Trs_status_BlackDiamond();
                    break;
                default:
                    Trs_status_Default();
                    break;
            }
        }

        /// <summary>
        /// Example: X2 sends "x2". Any other boost value sends "default", which also replaces
        /// whatever tier state was showing.
        /// </summary>
        public void SetBoostType(OneRewardBoostType boostType)
        {
            // Boost type and tier share one state machine, so setting one replaces the state set
            // by the other.
            switch (boostType)
            {
                case OneRewardBoostType.Base:
                    Trs_status_Base();
                    break;
                case OneRewardBoostType.X2:
                    Trs_status_X2();
                    break;
                case OneRewardBoostType.X3:
                    Trs_status_X3();
                    break;
                default:
                    Trs_status_Default();
                    break;
            }
        }

        private void Trs_status_Base()
        {
            // Sends the event at once and returns nothing, so the caller cannot wait for a
            // transition to finish.
            _trs_status.StateMachine.SendEvent("base");
        }

        /// <summary>
        /// The async variants are not called anywhere in this class.
        /// </summary>
        private Task Trs_status_Base_Async()
        {
            // Returns the task from SendEventAsync without awaiting it, so the caller decides
            // whether to wait for the transition.
            return SendEventAsync(_trs_status, "base");
        }

        private void Trs_status_X2()
        {
            _trs_status.StateMachine.SendEvent("x2");
        }

        private Task Trs_status_X2_Async()
        {
            return SendEventAsync(_trs_status, "x2");
        }

        private void Trs_status_X3()
        {
            _trs_status.StateMachine.SendEvent("x3");
        }

        private Task Trs_status_X3_Async()
        {
            return SendEventAsync(_trs_status, "x3");
        }

        private void Trs_status_Default()
        {
            // Shared by the fallback branches of both SetTier and SetBoostType, so an unknown tier
            // and an unknown boost end in the same state.
            _trs_status.StateMachine.SendEvent("default");
        }

        private Task Trs_status_Default_Async()
        {
            return SendEventAsync(_trs_status, "default");
        }

        private void Trs_status_Bronze()
        {
            _trs_status.StateMachine.SendEvent("bronze");
        }

        private Task Trs_status_Bronze_Async()
        {
            return SendEventAsync(_trs_status, "bronze");
        }

        private void Trs_status_Silver()
        {
            _trs_status.StateMachine.SendEvent("silver");
        }

        private Task Trs_status_Silver_Async()
        {
            return SendEventAsync(_trs_status, "silver");
        }

        private void Trs_status_Gold()
        {
            _trs_status.StateMachine.SendEvent("gold");
        }

        private Task Trs_status_Gold_Async()
        {
            return SendEventAsync(_trs_status, "gold");
        }

        private void Trs_status_Platinum()
        {
            _trs_status.StateMachine.SendEvent("platinum");
        }

        private Task Trs_status_Platinum_Async()
        {
            return SendEventAsync(_trs_status, "platinum");
        }

        private void Trs_status_Diamond()
        {
            _trs_status.StateMachine.SendEvent("diamond");
        }

        private Task Trs_status_Diamond_Async()
        {
            return SendEventAsync(_trs_status, "diamond");
        }

        private void Trs_status_RoyalDiamond()
        {
            // Multi-word tiers use lower-case names joined by an underscore, so RoyalDiamond sends
            // "royal_diamond" rather than the enum name.
            _trs_status.StateMachine.SendEvent("royal_diamond");
        }

        private Task Trs_status_RoyalDiamond_Async()
        {
            return SendEventAsync(_trs_status, "royal_diamond");
        }

        private void Trs_status_BlackDiamond()
        {
            // Uses the same underscore form as royal_diamond; a state named differently in the
            // scene would leave this event unmatched.
            _trs_status.StateMachine.SendEvent("black_diamond");
        }

        private Task Trs_status_BlackDiamond_Async()
        {
            return SendEventAsync(_trs_status, "black_diamond");
        }

        protected override void InitializeComponents()
        {
            // This runs before the tier is set; if the node is not found in the scene, the later
            // SendEvent calls would fail.
            _trs_status = _rootNode.FindById<ControlNode>("trs_status");
            // The lookup runs before the base call, so _trs_status is already set when base
            // initialization continues.
            base.InitializeComponents();
        }
    }
}
