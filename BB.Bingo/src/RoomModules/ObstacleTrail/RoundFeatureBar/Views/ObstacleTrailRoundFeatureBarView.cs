/*
 * The round feature bar for the obstacle trail. It switches among mode states, shows a counter
 * number with an appear or update state, and reports the world position of its target placeholder.
 * All nodes are looked up with verification once, in the constructor.
 */
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.Assets;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Scene.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.ObstacleTrail.RoundFeatureBar.Views
{
    internal class ObstacleTrailRoundFeatureBarView : UiControl, IObstacleTrailRoundFeatureBarView
    {
        [NotNull] private readonly IControlComponentHolder _modeBarStates;
        [NotNull] private readonly IControlComponentHolder _counterStates;
        [NotNull] private readonly AbstractTextRendererNode _counterTextNode;
        [NotNull] private readonly ContainerNode _targetPlaceholder;

        public ObstacleTrailRoundFeatureBarView([NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _modeBarStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("modes");
            _counterStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("counter_container");
            _counterTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("multiplier_text");
            _targetPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("target_ph");
        }

        public void SetMode(int modeIndex)
        {
            // Mode index 2 selects state "mode_2"; no range check is made here.
            _modeBarStates.ToState($"mode_{modeIndex}");
        }

        public void ShowUpdateCounter(int value)
        {
            _counterTextNode.SetText(value.ToString());
            // A value of 1 plays "appear" and any other value plays "update". The text is set
            // first, so the new number is in place during either state.
            _counterStates.ToState(value == 1 ? "appear" : "update");
        }

        public Vector2D GetTargetWorldPosition()
        {
            // This is the world-space position, with all parent transforms applied, unlike the
            // local positions the obstacle and tool views use.
            return _targetPlaceholder.TransformModel.WorldTransform.Position;
        }
    }
}
