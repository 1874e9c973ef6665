/*
 * Wraps one board tile's container node, holding its type and index and switching its visual
 * state. The state holder is looked up by the container's own id, and the same id decides which
 * way the tile faces. GetOnLandAction returns an empty action here and can be overridden to
 * animate the tile when the meeple starts moving off it.
 */
using System.Collections.Generic;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Features.Dice.Communication.Models.GetData;
using BB.MonosyneExt.Utils;

namespace BB.Features.Dice.Common.Views.Components.Tiles
{
    internal class TileComponent : ITileComponent
    {
        protected readonly IControlComponentHolder TileStates;

        /// <summary>
        /// Only these three backgrounds are mapped; SetBackground with any other value throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly IDictionary<TileBackgroundType, string> _tileBackgroundMap = new Dictionary<TileBackgroundType, string>
        {
            [TileBackgroundType.Common] = "common",
            [TileBackgroundType.ExtraRewards] = "extra_rewards",
            [TileBackgroundType.SurpriseBox] = "surprise_box",
        };

        public TileComponent(ContainerNode container, TileType type, int index)
        {
            Container = container;
            TileStates = container.FindById<IControlComponentHolder>(Container.Id);
            Type = type;
            Index = index;
        }

        public TileDirection Direction
        {
            get
            {
                // Matching is ordinal and case-sensitive, and "left" is checked first, so an id
                // containing both words, such as "left_right", counts as Left.
                if (Container.Id.Contains("left"))
                {
                    return TileDirection.Left;
                }

                if (Container.Id.Contains("right"))
                {
                    return TileDirection.Right;
                }

                return TileDirection.Undefined;
            }
        }

        public ContainerNode Container { get; }

        public TileType Type { get; }

        public int Index { get; }

        public virtual AbstractIntervalAction GetOnLandAction()
        {
            // A zero-length action, so a start animation run in parallel with it keeps its own
            // length.
            return new EmptyIntervalAction(0);
        }

        public void SetBackground(TileBackgroundType type)
        {
            SetTileType(_tileBackgroundMap[type]);
        }

        protected void SetTileType(string state)
        {
            TileStates.ToState(state);
        }
    }
}
