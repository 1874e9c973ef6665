/*
 * Manages the smaller tier progress strip: milestone markers spaced along it and a "user" progress
 * bar. Like the race tier, it measures the strip's length as the X distance from start to finish
 * placeholder. Each milestone is placed at a fraction of that length and stored by number, so it
 * can later be switched to its win state.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

#pragma warning disable CS0108, CS0114

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal class ThanksgivingTierMidgetComponent : IThanksgivingTierMidgetComponent
    {
        private readonly Dictionary<int, IThanksgivingMidgetMilestoneView> _midgetMilestones;
        private readonly ContainerNode _milestonePlaceholder;
        private readonly float _midgetLength;
        private readonly ProgressBarNode _userProgressBarNode;

        public ThanksgivingTierMidgetComponent(AbstractNode rootNode)
        {
            var tierNode = rootNode.FindById("tier_progress");
            var finishPointNode = tierNode.FindById("ms_ph_finish");

            _milestonePlaceholder = tierNode.FindById<ContainerNode>("ms_ph_start");
            // Taken from local positions at construction. For example, 0 and 400 give 400, so a
            // milestone at 0.5 gets 200.
            _midgetLength = finishPointNode.TransformModel.Position.X -
                          _milestonePlaceholder.TransformModel.Position.X;

            _midgetMilestones = new Dictionary<int, IThanksgivingMidgetMilestoneView>();
            _userProgressBarNode = tierNode.FindById<ProgressBarNode>("user");
        }

        #region IThanksgivingTierMidgetComponent Members
        public void AddMilestoneView(int milestoneNumber, float positionPercent, IThanksgivingMidgetMilestoneView milestoneView)
        {
            milestoneView.SetPosition(positionPercent * _midgetLength);
            _midgetMilestones[milestoneNumber] = milestoneView;
            _milestonePlaceholder.AddChild((IContentView) milestoneView);
        }
        
        public void SetMilestoneWinState(int milestoneNumber)
        {
            // Throws KeyNotFoundException if that milestone number was never added.
            _midgetMilestones[milestoneNumber].SetWinState();
        }

        public void InitProgress(int value, int maxValue)
        {
            // Passes 0 together with value and maxValue to the bar's numeric model in one call.
            _userProgressBarNode.Numeric.SetValues(0, value, maxValue);
        }

        public void SetProgressStatic(float value)
        {
            // Writes the numeric value directly, with no separate bounds handling here.
            _userProgressBarNode.Numeric.Value = value;
        }
        #endregion
    }
}
