/*
 * Wraps the feature bar scene: a "modes" control whose states select the mode appearance or play
 * the progress animation, and a "target_ph" node whose world position is where flying items land.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HorseRace.RoundFeatureBar.Views
{
    internal class HorseRaceRoundFeatureBarView : UiControl, IHorseRaceRoundFeatureBarView
    {
        private readonly AbstractNode _targetNode;
        private readonly IControlComponentHolder _barStates;

        public HorseRaceRoundFeatureBarView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            this._targetNode = rootNode.FindById<AbstractNode>("target_ph");
            this._barStates = rootNode.FindById<ControlNode>("modes");
        }

        public Vector2D ProgressTargetWorldPosition
        {
            get
            {
                // This reads the node's world transform directly instead of converting a local
                // position through the parent.
                return this._targetNode.TransformModel.WorldTransform.Position;
            }
        }

        public void SetMode(int current)
        {
            // The state name is built from the index: for example, current 2 selects the state
            // "mode2".
            this._barStates.ToState($"mode{current}");
        }

        public void PlayAnimation()
        {
            // The controller calls this from the fly animator's end callback, once per completed
            // flight.
            this._barStates.ToState("anim");
        }
    }
}
