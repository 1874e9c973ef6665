/*
 * Shows one reward slot whose look is chosen by naming a state on its rewards node, and hosts an
 * item view scaled to fit in item_ph.
 */
using System;
using System.Collections.Generic;

using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.ScratchCards.Views
{
    internal class ScratchCardsSubGameRewardView : UiControl, IScratchCardsSubGameRewardView
    {
        /// <summary>
        /// For these keys the state id carries the card number; for card 2, super becomes super_2.
        /// </summary>
        private static readonly Dictionary<string, string> StatesFormatsMap = new Dictionary<string, string>
        {
            { "super", "super_{0}" },
            { "progressive", "progressive_{0}" }
        };

        private readonly IControlComponentHolder _statesNode;
        private readonly ContainerNode _itemPlaceholder;

        public ScratchCardsSubGameRewardView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            _statesNode = _rootNode.FindById<IControlComponentHolder>("rewards");
            _itemPlaceholder = _rootNode.FindById<ContainerNode>("item_ph");
        }

        public void SetData(
            int cardNumber,
            string stateName
        )
        {
            string finalStateName = GetStateName(cardNumber, stateName);
            _statesNode.ToState(finalStateName);
        }

        public void AddItemView(IContentView view)
        {
            _itemPlaceholder.AddWithScaling(view, StretchMode.ToFit);
        }

        private string GetStateName(
            int cardNumber,
            string stateName
        )
        {
            // Unmapped names pass through unchanged, so gem stays gem for any card number.
            string result = StatesFormatsMap.TryGetValue(stateName, out string format)
                ? string.Format(format, cardNumber)
                : stateName;

            // The resolved id is checked against the rewards state machine, so a name with no
            // matching state throws here instead of reaching ToState.
            if (_statesNode.StateMachine.FindStateById(result) is null)
            {
                throw new ArgumentNullException(result, $"Gems: unable to find configured {result} in resources");
            }

            return result;
        }
    }
}
