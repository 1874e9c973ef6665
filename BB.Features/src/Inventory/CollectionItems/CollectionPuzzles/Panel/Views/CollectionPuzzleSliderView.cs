/*
 * Binds the tier slider scene object: a set of buttons with ids tier_1, tier_2 and so on, plus a
 * tier_state control whose states share those ids. Clicking a button raises OnTierButtonPressed
 * with its 1-based tier number. PressButton moves tier_state to the matching state to show the
 * selected tier, and DisableButtons marks every found button disabled. The button lookup for the
 * click handlers happens in the constructor, while the fixed tier_1 to tier_4 fields are resolved
 * in InitializeComponents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel.Views
{
    [SceneResource("builtin/features/inventory/inventory", "special_buttons_puzzle.object")]
    public class CollectionPuzzleSliderView : UiControl, ICollectionPuzzleSliderView
    {
        /// <summary>
        /// Shared by the button lookup and by PressButton, so button ids and tier_state state names
        /// are the same strings.
        /// </summary>
        private const string ButtonIdTemplate = "tier_{0}";
        private const int FirstTierNumber = 1;

        /// <summary>
        /// Buttons found by FindByIndexFormat, in order starting from tier_1; list index i is tier
        /// i + 1.
        /// </summary>
        private readonly List<AbstractButtonNode> _tierNodes;

        private ControlNode _tier_state;
        private ButtonNode _tier_1;
        private ButtonNode _tier_2;
        private ButtonNode _tier_3;
        private ButtonNode _tier_4;

        public event Action<int> OnTierButtonPressed = delegate { };

        public CollectionPuzzleSliderView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            // With FirstTierNumber = 1, index 0 is the button tier_1 and its clicks raise the
            // event with 1.
            _tierNodes = rootNode.FindByIndexFormat<AbstractButtonNode>(ButtonIdTemplate, FirstTierNumber).ToList();
            for (var i = 0; i < _tierNodes.Count; i++)
            {
                // Copied into a per-iteration local so each lambda keeps its own number; capturing
                // i directly would give every handler the loop's final value.
                var buttonNumber = i + FirstTierNumber;
                _tierNodes[i].Clicked += () => OnTierButtonPressed(buttonNumber);
            }
        }

        public void PressButton(int buttonNumber)
        {
            // For example, 3 becomes "tier_3", which is then used as the tier_state state name.
            var buttonId = string.Format(ButtonIdTemplate, buttonNumber);
            _tier_state.ToState(buttonId);
        }

        public void DisableButtons()
        {
            // Affects only the buttons in _tierNodes; their click subscriptions stay in place.
            _tierNodes.ForEach(tn => tn.Disabled = true);
        }

        private void Tier_state_Tier1() => _tier_state.StateMachine.SendEvent("tier_1");

        private System.Threading.Tasks.Task Tier_state_Tier1_Async() => SendEventAsync(_tier_state, "tier_1");

        private void Tier_state_Tier2() => _tier_state.StateMachine.SendEvent("tier_2");

        private System.Threading.Tasks.Task Tier_state_Tier2_Async() => SendEventAsync(_tier_state, "tier_2");

        private void Tier_state_Tier3() => _tier_state.StateMachine.SendEvent("tier_3");

        private System.Threading.Tasks.Task Tier_state_Tier3_Async() => SendEventAsync(_tier_state, "tier_3");

        private void Tier_state_Tier4() => _tier_state.StateMachine.SendEvent("tier_4");

        private System.Threading.Tasks.Task Tier_state_Tier4_Async() => SendEventAsync(_tier_state, "tier_4");

        private void Tier_1_Up() => _tier_1.StateMachine.SendEvent("up");

        private System.Threading.Tasks.Task Tier_1_Up_Async() => SendEventAsync(_tier_1, "up");

        private void Tier_2_Up() => _tier_2.StateMachine.SendEvent("up");

        private System.Threading.Tasks.Task Tier_2_Up_Async() => SendEventAsync(_tier_2, "up");

        private void Tier_3_Up() => _tier_3.StateMachine.SendEvent("up");

        private System.Threading.Tasks.Task Tier_3_Up_Async() => SendEventAsync(_tier_3, "up");

        private void Tier_4_Up() => _tier_4.StateMachine.SendEvent("up");

        private System.Threading.Tasks.Task Tier_4_Up_Async() => SendEventAsync(_tier_4, "up");

        protected override void InitializeComponents()
        {
            // The four tier button fields are resolved under tier_state, separately from the
            // _tierNodes list built in the constructor.
            _tier_state = _rootNode.FindById<ControlNode>("tier_state");
            _tier_1 = _tier_state.FindById<ButtonNode>("tier_1");
            _tier_2 = _tier_state.FindById<ButtonNode>("tier_2");
            _tier_3 = _tier_state.FindById<ButtonNode>("tier_3");
            _tier_4 = _tier_state.FindById<ButtonNode>("tier_4");

            base.InitializeComponents();
        }
    }
}
