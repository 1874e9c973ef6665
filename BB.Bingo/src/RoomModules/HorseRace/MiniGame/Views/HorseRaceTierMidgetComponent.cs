/*
 * Does the same job as the tier component for the "tier_progress" mini strip. Milestones are
 * placed at fractions of the strip length, measured once between its start and finish
 * placeholders. Two progress bars, "bot" and "user", each with a minimum fixed at 0, show the two
 * racers' progress.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    internal class HorseRaceTierMidgetComponent : IHorseRaceTierMidgetComponent
    {
        private readonly Dictionary<int, IHorseRaceMidgetMilestoneView> _midgetMilestones;
        private readonly ContainerNode _milestonePlaceholder;
        private readonly float _midgetLength;
        private readonly ProgressBarNode _botProgressBarNode;
        private readonly ProgressBarNode _userProgressBarNode;

        public HorseRaceTierMidgetComponent(AbstractNode rootNode)
        {
            var contentProgressBarNode = rootNode.FindById("tier_progress");
            var finishPHNode = contentProgressBarNode.FindById("ms_ph_finish");
            _milestonePlaceholder = contentProgressBarNode.FindById<ContainerNode>("ms_ph_start");
            // On a strip 400 wide, a milestone at 0.5 lands 200 to the right of the start
            // placeholder.
            _midgetLength = finishPHNode.TransformModel.Position.X - _milestonePlaceholder.TransformModel.Position.X;
            _midgetMilestones = new Dictionary<int, IHorseRaceMidgetMilestoneView>();

            _botProgressBarNode = contentProgressBarNode.FindById<ProgressBarNode>("bot");
            _userProgressBarNode = contentProgressBarNode.FindById<ProgressBarNode>("user");
        }

        public void AddMilestoneView(int milestoneNumber, float positionPercent, IHorseRaceMidgetMilestoneView milestoneView)
        {
            milestoneView.SetPosition(positionPercent * _midgetLength);
            // Reusing a number replaces the stored view, while the older view remains attached to
            // the placeholder.
            _midgetMilestones[milestoneNumber] = milestoneView;
            _milestonePlaceholder.AddChild(milestoneView);
        }

        /// <summary>
        /// Throws KeyNotFoundException if that number was never added.
        /// </summary>
        public void SetMilestoneWinState(int milestoneNumber) => _midgetMilestones[milestoneNumber].SetStateWin();

        /// <summary>
        /// InitBotProgress(4, 8) shows the bot bar half full. The user bar below works the same
        /// way.
        /// </summary>
        public void InitBotProgress(int value, int maxValue) => _botProgressBarNode.Numeric.SetValues(0, value, maxValue);
        public void SetBotProgressStatic(float value) => _botProgressBarNode.Numeric.Value = value;

        public void InitUserProgress(int value, int maxValue) => _userProgressBarNode.Numeric.SetValues(0, value, maxValue);
        public void SetUserProgressStatic(float value) => _userProgressBarNode.Numeric.Value = value;
    }
}
