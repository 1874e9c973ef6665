/*
 * Lays out milestone views along a race track and exposes reference points near the finish. The
 * constructor measures the track as the X distance from the start placeholder to the finish
 * placeholder. Each added milestone is placed at a fraction of that distance and then attached
 * under the start placeholder. Milestones are stored by number for later lookup.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

#pragma warning disable CS0108, CS0114

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingTierComponent : IThanksgivingTierComponent
    {
        private readonly Dictionary<int, IThanksgivingMilestoneView> _raceMilestones;
        private readonly ContainerNode _raceMilestonePlaceholder;
        private readonly float _raceLength;
        private readonly AbstractNode _finishPointLeft;
        private readonly AbstractNode _finishPointRight;
        private readonly AbstractNode _finishPointNode;
        private readonly AbstractNode _behindFinishZonePointNode;
        
        
        public ThanksgivingTierComponent(AbstractNode rootNode)
        {
            var raceContentNode = rootNode.FindById("content");
            
            var finishPointNode = raceContentNode.FindById("ms_ph_finish");
            _raceMilestonePlaceholder = raceContentNode.FindById<ContainerNode>("ms_ph_start");
            // Measured once from local positions at construction, so later moves of either node do
            // not change it. It is negative if the finish lies left of the start.
            _raceLength = finishPointNode.TransformModel.Position.X -
                          _raceMilestonePlaceholder.TransformModel.Position.X;
            _raceMilestones = new Dictionary<int, IThanksgivingMilestoneView>();
            var finishNode = raceContentNode.FindById("finish");
            _finishPointRight = finishNode.FindById("right_ending_point");
            _finishPointLeft = finishNode.FindById("left_ending_point");
            _finishPointNode = raceContentNode.FindById("item_finish");
            _behindFinishZonePointNode = raceContentNode.FindById("item_behind_screen");
        }

        #region IThanksgivingTierComponent Members
        /// <summary>
        /// The point's position is mapped through its parent's transform to get world coordinates.
        /// FinishPosition and BehindFinishZonePosition below stay in their parents' local space.
        /// </summary>
        public Vector2D FinishLeftWorldPosition => _finishPointLeft.Parent.CalculateLocalToWorld(_finishPointLeft.TransformModel.Position);
        public Vector2D FinishRightWorldPosition => _finishPointRight.Parent.CalculateLocalToWorld(_finishPointRight.TransformModel.Position);
        public Vector2D FinishPosition => _finishPointNode.TransformModel.Position;
        public Vector2D BehindFinishZonePosition => _behindFinishZonePointNode.TransformModel.Position;

        public void AddMilestoneView(int milestoneNumber, float positionPercent, IThanksgivingMilestoneView raceMilestoneView)
        {
            // For example, start at X=100 and finish at X=900 give a length of 800, so 0.25
            // becomes 200.
            raceMilestoneView.SetPosition(positionPercent * _raceLength);
            // Re-adding a number replaces the dictionary entry, but every call still adds a child
            // to the placeholder.
            _raceMilestones[milestoneNumber] = raceMilestoneView;
            _raceMilestonePlaceholder.AddChild((IContentView) raceMilestoneView);
        }
        
        public IThanksgivingMilestoneView GetMilestoneView(int milestoneNumber)
        {
            // The indexer throws KeyNotFoundException for a number that was never added.
            return _raceMilestones[milestoneNumber];
        }
        #endregion
    }
}
