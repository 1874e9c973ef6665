/*
 * SceneUnit switches the visual state of the reel area's scene nodes. DimReels and UnDimReels move
 * the static render node between "blackout" and "default". The anim and shadow layers are always
 * switched together, and their "anim" action's time scale is set before they enter that state.
 * GetReelContainer turns a reel position into the scene container of that reel's cell group.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels.Units
{
    internal class SceneUnit : ApparatusUnitBase, ISceneUnit
    {
        private const string AnimStateName = "anim";
        private const string DefaultStateName = "default";

        /// <summary>
        /// Both this layer and the shadow layer need an action named "anim", because SetTimeScale
        /// reads it by that key.
        /// </summary>
        private readonly ControlNode _animLayer;
        private readonly ControlNode _shadowLayer;
        private readonly ControlNode _staticRender;
        private readonly IBackgroundGroupView _backGroup;

        public SceneUnit(
            ApparatusReel[] reels,
            IFramePulse framePulse,
            ControlNode animLayer,
            ControlNode shadowLayer,
            ControlNode staticRender,
            IBackgroundGroupView backGroup)
            : base(reels, framePulse)
        {
            _animLayer = animLayer;
            _shadowLayer = shadowLayer;
            _staticRender = staticRender;
            _backGroup = backGroup;
        }

        public void DimReels()
        {
            _staticRender.ToState("blackout");
        }

        public void UnDimReels()
        {
            _staticRender.ToState(DefaultStateName);
        }

        public void TurnOnAnimLayer(float timeScale)
        {
            // The time scale is set before the state change, so the animation starts at the
            // requested speed.
            SetTimeScale(timeScale);
            SetLayersState(AnimStateName);
        }

        public void TurnOffAnimLayer()
        {
            // The time scale goes back to 1 so that the next TurnOnAnimLayer call, or any other
            // use of the action, does not keep a faster or slower speed.
            SetTimeScale(1f);
            SetLayersState(DefaultStateName);
        }

        public ContainerNode GetReelContainer(int reel)
        {
            // The reel argument is a position in Reels, not a reel id. It is turned into that
            // reel's cell group id and then looked up in the background's apparatus nodes.
            return _backGroup.ApparatusNodes.GetCellGroupContainer(Reels[reel].GroupId);
        }

        private void SetTimeScale(float timeScale)
        {
            _animLayer.Actions[AnimStateName].TimeScale = timeScale;
            _shadowLayer.Actions[AnimStateName].TimeScale = timeScale;
        }

        private void SetLayersState(string stateName)
        {
            _animLayer.ToState(stateName);
            _shadowLayer.ToState(stateName);
        }
    }
}
