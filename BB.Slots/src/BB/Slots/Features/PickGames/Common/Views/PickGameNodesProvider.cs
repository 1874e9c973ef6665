/*
 * Maps a PickGameModel onto scene nodes, finding each round's container and its pick buttons under
 * a root. WithModel must run before any getter, because it fills the lookup tables. Buttons found
 * inside a round container belong to that round. Item buttons found anywhere under the root but in
 * no round form a shared set. A round without buttons of its own falls back to that shared set.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Features.PickGames.Common.Views
{
    internal class PickGameNodesProvider : IPickGameNodesProvider
    {   
        private readonly ContainerNode _root;
        private Dictionary<int, ControlNode> _roundContainers;
        private Dictionary<int, ButtonNode[]> _roundButtons;
        private ButtonNode[] _sharedButtons;

        public PickGameNodesProvider(ContainerNode root)
        {
            _root = root;
        }

        public IPickGameNodesProvider WithModel(PickGameModel model)
        {
            _roundContainers = new Dictionary<int, ControlNode>();
            _roundButtons = new Dictionary<int, ButtonNode[]>();

            // Item ids 0 to maxItems-1 are searched root-wide to collect candidates for the shared
            // set. LINQ Max throws if the model has no rounds.
            int maxItems = model.Rounds.Max(r => r.ItemsCount);
            var sharedButtons = new List<ButtonNode>();
            for (int i = 0; i < maxItems; i++)
            {
                string itemId = NodeNaming.GetItemId(i);
                var itemNodes = _root.FindNodesWithoutPostfixes<ButtonNode>(itemId, NodeNaming.AllPostfixes);
                sharedButtons.AddRange(itemNodes);
            }

            for (int iRound = 0; iRound < model.Rounds.Length; iRound++)
            {
                var round = model.Rounds[iRound];
                string containerId = NodeNaming.GetRoundId(round.Index);
                var roundContainer = _root.FindNodeWithoutPostfixes<ControlNode>(containerId, NodeNaming.AllPostfixes);

                _roundContainers[round.Index] = roundContainer;

                var pickButtons = new List<ButtonNode>(round.ItemsCount);
                for (int i = 0; i < round.ItemsCount; i++)
                {
                    var itemButton = roundContainer.FindNodeWithoutPostfixes<ButtonNode>(
                        NodeNaming.GetItemId(i), NodeNaming.AllPostfixes);
                    // Missing buttons are skipped, so later items shift down. If item 1 is absent,
                    // item 2's button sits at index 1.
                    if (itemButton != null)
                    {
                        pickButtons.Add(itemButton);
                    }
                }

                _roundButtons[round.Index] = pickButtons.ToArray();

                foreach (var roundButton in pickButtons)
                {
                    // Removing round-owned buttons leaves only those under no round container as
                    // shared.
                    sharedButtons.Remove(roundButton);
                }
            }

            _sharedButtons = sharedButtons.ToArray();

            return this;
        }

        public ControlNode GetRoundContainer(int roundIndex)
        {
            return _roundContainers[roundIndex];
        }

        public ButtonNode GetButtonForRound(int roundIndex, int buttonIndex)
        {
            var buttons = _roundButtons[roundIndex];
            // For example, if a round has an empty array, index 2 returns the third shared button.
            // An index not in the dictionary throws KeyNotFoundException.
            return buttons.IsNullOrEmpty() ? _sharedButtons[buttonIndex] : buttons[buttonIndex];
        }
        
        public ButtonNode[] GetButtonsForRound(int roundIndex)
        {
            var buttons = _roundButtons[roundIndex];
            return buttons.IsNullOrEmpty() ? _sharedButtons : buttons;
        }
    }
}
