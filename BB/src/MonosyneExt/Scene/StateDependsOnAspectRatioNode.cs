using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne;
using Monosyne.Components;
using Monosyne.Platform;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using XLog;

namespace BB.MonosyneExt.Scene
{
    /// <summary>
    /// Manager of <see cref="Node"/> transform which is scales to game projection size and have fixed left/right
    /// alignment. Also it changes current view state according to aspect ratios
    /// </summary>
    public class StateDependsOnAspectRatioNode : ContainerNode
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(StateDependsOnAspectRatioNode));

        private readonly IControlComponentHolder _statesNode;
        private readonly AbstractNode _boundsNode;
        private readonly bool _alignToParent;
        private readonly AbstractNode _node;

        /// <summary>
        /// Keys must match state ids in the state machine; the nearest ratio selects the state.
        /// </summary>
        private readonly Dictionary<string, double> _statesToAspectsMap = new Dictionary<string, double>
        {
            {"4_3", 1.3333333730697632},
            {"3_2", 1.5},
            {"5_3", 1.6666666269302368},
            {"16_9", 1.778666615486145},
            {"19_9", 2.1653332710266113}
        };

        /// <param name="node"> scenes content node </param>
        /// <param name="statesNode"> state machine that holds views states </param>
        /// <param name="boundsNode"> node that holds bounding box of scenes </param>
        /// <param name="alignToParent"> In case of <c>True</c> node will fix it's top left corner at parents top left corner.
        /// Otherwise,  <see cref="boundsNode"/> position will be at parents top left corner.</param>
        public StateDependsOnAspectRatioNode(AbstractNode node, IControlComponentHolder statesNode,
            AbstractNode boundsNode, bool alignToParent = true) : base(node.Game, 1)
        {
            _node = node;
            _statesNode = statesNode;
            _boundsNode = boundsNode;
            _alignToParent = alignToParent;

            AddChild(_node);

            // The first layout happens in the constructor, so the projection and bounds must
            // already be valid.
            UpdateByGameProjection();

            Game.GameView.DisplayModeChange += OnDisplayModeChange;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Game.GameView.DisplayModeChange -= OnDisplayModeChange;
                RemoveChild(_node, ComponentRemoveMode.Dispose);
            }

            base.Dispose(disposing);
        }

        private void OnDisplayModeChange(DisplayMode displayMode) =>
            UpdateByGameProjection();

        private void UpdateByGameProjection()
        {
            // State, scale, then position: position uses the scale just computed.
            var projection = Game.GetCurrentProjection();
            UpdateState(projection);
            var scale = UpdateScale(projection);
            UpdatePosition(projection, scale);
        }

        private void UpdateState(RectangleF projection)
        {
            var ratio = projection.Width / projection.Height;
            // The smallest ratio distance wins; on a tie the first entry keeps priority because
            // OrderBy is stable.
            string state = _statesToAspectsMap
                .OrderBy(item => Math.Abs(item.Value - ratio))
                .First()
                .Key;

            _statesNode.ToState(state);
        }

        private void UpdatePosition(RectangleF projection, Vector2D scale)
        {
            // Content is centred horizontally and pinned to the top; e.g. width 1920 and scaled
            // bounds 1440 give X plus 240.
            var position = new Vector2D(
                projection.X + (projection.Width - _boundsNode.BoundingRect.Width * scale.X) / 2,
                projection.Y);

            _node.TransformModel.Position = _alignToParent ? CalculateWorldToLocal(position) : position;
        }

        private Vector2D UpdateScale(RectangleF projection)
        {
            // Scale fits the bounds height to the projection height, so the width may overflow or
            // leave side bars.
            var scale = projection.Height / _boundsNode.BoundingRect.Height;
            var scaling = new Vector2D(scale, scale);
            TransformModel.Scale = scaling;
            return scaling;
        }

        /// <summary>
        /// Compiled in only for DEV_BUILD, and it throws if any mapped state is missing.
        /// </summary>
        [Conditional("DEV_BUILD")]
        private void ValidateRatioStates()
        {
            foreach (var state in _statesToAspectsMap.Keys)
            {
                if (_statesNode.StateMachine.FindStateById(state) == null)
                {
                    var message = $"State {state} is not available for minigame";
                    Log.Error(message, null);
                    throw new AppException(message);
                }
            }
        }
    }
}
