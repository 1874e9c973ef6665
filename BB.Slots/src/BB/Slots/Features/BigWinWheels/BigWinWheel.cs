/*
 * Wraps a wheel view so sectors can be filled with prizes and styled. The constructor caches each
 * sector's container and glow node. TrySetWinAmount records, for each sector, its coin and text
 * controls in two maps keyed by amount. AdjustCoinControls and AdjustTextControls read those maps
 * to pick states by amount rank, so they belong after every sector is set, and ClearPrizesData
 * empties the maps before a new layout. The remaining members write rotation, color scheme, glows
 * and collection item images straight onto the view nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.BigWinWheels.Views;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Drawables;
using Monosyne.Scene.V3.Tasks;
using Monosyne.Utils;

namespace BB.Slots.Features.BigWinWheels
{
    internal class BigWinWheel
    {
        /// <summary>
        /// Sector indexes whose text takes state 1 when every sector shows the same amount; all
        /// other sectors take state 0 in that case.
        /// </summary>
        private static readonly int[] ColoredSectors = { 2, 5, 8 };
        /// <summary>
        /// Read by a counter that advances once per text node, walking the amounts in ascending
        /// order. So the first three nodes get state 0, the next two get state 1 and the sixth gets
        /// state 2.
        /// </summary>
        private static readonly int[] TextColorsIndexes = { 0, 0, 0, 1, 1, 2 };

        private readonly IBigWinWheelView _wheel;
        private readonly ContainerNode[] _sectors;
        private readonly ControlNode[] _sectorGlows;
        
        /// <summary>
        /// Maps amount to sector index to node. The inner key keeps one node per sector, so setting
        /// a sector again with the same amount replaces its entry. A sector set with a different
        /// amount stays in the old amount's map until ClearPrizesData.
        /// </summary>
        private readonly Dictionary<long, Dictionary<int, ControlNode>> _coinNodesByAmount;
        private readonly Dictionary<long, Dictionary<int, ControlNode>> _textNodesByAmount;

        public BigWinWheel(IBigWinWheelView wheel, int sectorsCount)
        {
            _wheel = wheel;
            _coinNodesByAmount = new Dictionary<long, Dictionary<int, ControlNode>>();
            _textNodesByAmount = new Dictionary<long, Dictionary<int, ControlNode>>();

            // Both arrays are sized by sectorsCount, so every sectorIndex passed to other methods
            // must lie in 0..sectorsCount-1.
            _sectors = new ContainerNode[sectorsCount];
            _sectorGlows = new ControlNode[sectorsCount];
            for (var i = 0; i < sectorsCount; i++)
            {
                _sectors[i] = wheel.GetSector(i);
                _sectorGlows[i] = wheel.GetSectorGlow(i);
            }
        }
        
        public void SetAngle(float angle)
        {
            _wheel.Sectors.TransformModel.Angle = angle;
        }

        public void AdjustCoinControls()
        {
            // Amounts are sorted ascending so that the rank becomes the state suffix. With amounts
            // 500, 100 and 1000, sectors showing 100 go to show_0, sectors showing 500 to show_1
            // and sectors showing 1000 to show_2.
            var pairs = _coinNodesByAmount.OrderBy(c => c.Key).ToArray();

            for (var i = 0; i < pairs.Length; i++)
            {
                foreach (var node in pairs[i].Value)
                {
                    node.Value.ToState("show_{0}", i);
                }
            }
        }

        public void AdjustTextControls()
        {
            var pairs = _textNodesByAmount.OrderBy(c => c.Key).ToArray();
            // When only one distinct amount exists, the state comes from ColoredSectors instead of
            // the amount's rank.
            var sameAmount = pairs.Length == 1;

            var colorIndex = 0;
            for (var i = 0; i < pairs.Length; i++)
            {
                foreach (var node in pairs[i].Value)
                {
                    // Example with one shared amount: sector 5 goes to show_1 and sector 3 goes to
                    // show_0.
                    node.Value.ToState("show_{0}", sameAmount ? ColoredSectors.Contains(node.Key) ? 1 : 0 : TextColorsIndexes[colorIndex++]);
                }
            }
        }

        public void SetColorScheme(int index)
        {
            _wheel.SetColorScheme(index);
            foreach (var sector in _sectors)
            {
                var bgNode = sector.FindById<ControlNode>("sector_bg");
                // The null-conditional call skips sectors that have no sector_bg node.
                bgNode?.ToState("show_{0}", index);
            }
        }

        public void ToggleWhiteGlowOnWheel(bool isEnabled)
        {
            foreach (var sectorGlow in _sectorGlows)
            {
                sectorGlow.ToState(isEnabled ? "show" : "hide");
            }
        }
        
        public void ToggleWhiteGlowOnSector(int sectorIndex, bool isEnabled)
        {
            var sectorGlow = _sectorGlows[sectorIndex];
            sectorGlow.ToState(isEnabled ? "show" : "hide");
        }

        public void ClearPrizesData()
        {
            _coinNodesByAmount.Clear();
            _textNodesByAmount.Clear();
        }

        public void TrySetWinAmount(int sectorIndex, long amount)
        {
            var sector = _sectors[sectorIndex];

            // Coin and value containers are optional per sector, and a sector missing one is
            // simply not recorded in that map.
            var coinNode = sector.FindById<ControlNode>("sector_coin_container");
            if (coinNode != null)
            {
                if (!_coinNodesByAmount.ContainsKey(amount))
                {
                    _coinNodesByAmount[amount] = new Dictionary<int, ControlNode>();
                }

                _coinNodesByAmount[amount][sectorIndex] = coinNode;
            }

            var textNode = sector.FindById<ControlNode>("sector_value_container");
            if (textNode != null)
            {
                // The label shows the amount in the shortened format, but the map is still keyed
                // by the exact amount.
                var formattedAmount = NumberConverter.ToString(amount, TextModes.Shortened);
                textNode.ChangeText(formattedAmount);

                if (!_textNodesByAmount.ContainsKey(amount))
                {
                    _textNodesByAmount[amount] = new Dictionary<int, ControlNode>();
                }

                _textNodesByAmount[amount][sectorIndex] = textNode;
            }
        }

        public void TrySetCollectionItem(int sectorIndex, AbstractNode itemNode)
        {
            var container = _sectors[sectorIndex].FindById<ContainerNode>("wheel_image_container");
            if (container != null)
            {
                // Existing children are disposed immediately. The item is then detached from any
                // current parent before it is added, so the same node can be moved from another
                // container.
                container.RemoveAllChildren(ComponentRemoveMode.ImmediateCallDispose);
                itemNode.RemoveFromParent();
                container.AddChild(itemNode);
            }            
        }
    }
}
