/*
 * Overlay shown at a miss-click point, with separate miss-click and penalty animations. The
 * container first sets the position and the label location, as AddPenaltyView does. Callers then
 * request actions: GetMissClickAction plays the muted or normal miss mark, and GetPenaltyAction
 * writes the seconds and picks one of four corner states from the stored location. Both return
 * interval actions that switch state and wait, and the caller runs them. FramePulse exposes the
 * root node's pulse.
 */
using System;
using BB.Assets;
using BB.Features.HiddenObjects.Minigame.Level.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.HiddenObjects.Minigame.Level.Views
{
    internal class HiddenObjectsPenaltyView : UiControl, IHiddenObjectsPenaltyView
    {
        private readonly IControlComponentHolder _missClickStates;
        private readonly IControlComponentHolder _penaltyStates;
        private readonly AbstractTextRendererNode _penaltyTextRendererNode;

        /// <summary>
        /// If this holds none of the four named locations when GetPenaltyAction runs, GetShowState
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private PenaltyLabelLocation _penaltyLocation;

        public HiddenObjectsPenaltyView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _missClickStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("miss_click");
            _penaltyStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("penalty");
            _penaltyTextRendererNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_penalty");
            FramePulse = rootNode.GetFramePulse();
        }
        
        public IFramePulse FramePulse { get; }

        public void SetPosition(Vector2D position)
        {
            // Expects coordinates in the parent placeholder's local space, not world space.
            Content.TransformModel.Position = position;
        }

        public void SetPenaltyLocation(PenaltyLabelLocation location)
        {
            _penaltyLocation = location;
        }

        /// <summary>
        /// isMuted chooses between "show_muted" and "show".
        /// </summary>
        public AbstractIntervalAction GetMissClickAction(bool isMuted)
        {
            return _missClickStates.ChangeStateAndWait(isMuted ? "show_muted" : "show");
        }

        public AbstractIntervalAction GetPenaltyAction(int penaltySeconds)
        {
            string GetShowState()
            {
                return _penaltyLocation switch
                {
                    PenaltyLabelLocation.UpLeft => "show_up_left",
                    PenaltyLabelLocation.UpRight => "show_up_right",
                    PenaltyLabelLocation.DownLeft => "show_down_left",
                    PenaltyLabelLocation.DownRight => "show_down_right",
                    _ => throw new ArgumentOutOfRangeException(),
                };
            }

            // The text is written before the action is built, so it is already set when the state
            // starts. For example, 5 seconds with UpLeft shows "5" through "show_up_left".
            _penaltyTextRendererNode.SetText(penaltySeconds.ToString());
            
            return _penaltyStates.ChangeStateAndWait(GetShowState());
        }
    }
}
