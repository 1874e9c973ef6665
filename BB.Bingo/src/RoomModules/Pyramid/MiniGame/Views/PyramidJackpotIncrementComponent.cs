/*
 * Fills the jackpot increment panel with reward counts and plays its show animation.
 * SetItemsAmount must run before ShowAsync, because it sets _visibleItemsAmount, which selects the
 * show state name. The node's "reward_reached_jackpot" event is relayed as ReachedJackpot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.Views
{
    class PyramidJackpotIncrementComponent : IPyramidJackpotIncrementComponent
    {
        private readonly ControlNode _rootNode;
        private readonly IReadOnlyList<ContainerNode> _items;
        private readonly AbstractNode _increment;
        private int _visibleItemsAmount;

        public event Action ReachedJackpot = () => { };

        public PyramidJackpotIncrementComponent(ControlNode rootNode)
        {
            _rootNode = rootNode;
            _items = _rootNode.FindByIndexFormat<ContainerNode>("item_{0}", 1).ToList();
            _increment = rootNode.FindById<ContainerNode>("amount");
            _rootNode.AddEventHandler("reward_reached_jackpot", (e) => ReachedJackpot.Invoke());
        }

        public void SetItemsAmount(int[] itemsAmount)
        {
            _visibleItemsAmount = 0;
            // Walks the types from the last index down and packs non-zero counts into slots from
            // the first. For [3, 0, 5], 5 goes in slot 0 with "mode_2" and 3 in slot 1 with
            // "mode_0", leaving 2 visible. There must be at least as many item nodes as non-zero
            // counts.
            for (var i = itemsAmount.Length - 1; i >= 0; i--)
            {
                if (itemsAmount[i] > 0)
                {
                    _items[_visibleItemsAmount].FindById<AbstractTextRendererNode>("value").SetText(itemsAmount[i].ToString());
                    _items[_visibleItemsAmount].FindById<ControlNode>("view").ToState("mode_" + i);
                    _visibleItemsAmount++;
                }
            }
        }

        public void SetJackpotIncrementValue(string value)
        {
            _increment.FindById<AbstractTextRendererNode>("value").SetText(value);
        }

        public Task ShowAsync(bool isPromo)
        {
            // With two visible items this plays "show2", or "show_promo2" for a promo.
            return _rootNode.ToStateAsync(isPromo
                ? $"show_promo{_visibleItemsAmount}"
                : $"show{_visibleItemsAmount}");
        }
    }
}
