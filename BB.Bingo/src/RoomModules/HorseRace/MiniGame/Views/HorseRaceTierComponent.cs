/*
 * Lays out milestone and puddle views along the race track inside the "content" node. Two track
 * lengths are measured once, from the X positions of start and finish placeholders. Callers give
 * positions as fractions, which are multiplied by those lengths. Views are added as children of
 * the start placeholders, so each offset counts from the start. Milestones are also stored by
 * number so their win state can be set later.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Scene.V3;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    internal class HorseRaceTierComponent : IHorseRaceTierComponent
    {
        private readonly Dictionary<int, IHorseRaceMilestoneView> _raceMilestones;
        private readonly ContainerNode _raceMilestonePlaceholder;
        private readonly ContainerNode _puddlesPlaceholder;
        private readonly float _raceLength;
        private readonly AbstractNode _finishPointNode;
        private readonly AbstractNode _behindFinishZonePointNode;

        public HorseRaceTierComponent(AbstractNode rootNode)
        {
            var contentProgressBarNode = rootNode.FindById("content");
            var finishPHNode = contentProgressBarNode.FindById("ms_ph_finish");
            _raceMilestonePlaceholder = contentProgressBarNode.FindById<ContainerNode>("ms_ph_start");
            // With the start placeholder at X 100 and the finish at 1100, the length is 1000. A
            // milestone at 0.25 then sits 250 to the right of the start placeholder.
            _raceLength = finishPHNode.TransformModel.Position.X - _raceMilestonePlaceholder.TransformModel.Position.X;
            _raceMilestones = new Dictionary<int, IHorseRaceMilestoneView>();

            // The variable is reused for the puddle finish placeholder. The milestone length has
            // already been taken from the first value.
            finishPHNode = contentProgressBarNode.FindById("pud_ph_finish");
            _puddlesPlaceholder = contentProgressBarNode.FindById<ContainerNode>("pud_ph_start");
            _finishPointNode = contentProgressBarNode.FindById("item_finish");
            _behindFinishZonePointNode = contentProgressBarNode.FindById("item_behind_screen");

            PuddlesContainerWidth = finishPHNode.TransformModel.Position.X - _puddlesPlaceholder.TransformModel.Position.X;
        }

        /// <summary>
        /// Both positions are local to their nodes' parents, not world coordinates.
        /// </summary>
        public Vector2D FinishPosition => _finishPointNode.TransformModel.Position;
        public Vector2D BehindFinishZonePosition => _behindFinishZonePointNode.TransformModel.Position;
        public float PuddlesContainerWidth { get; }

        public void AddMilestoneView(int milestoneNumber, float positionPercent, IHorseRaceMilestoneView raceMilestoneView)
        {
            raceMilestoneView.SetPosition(positionPercent * _raceLength);
            // Adding the same number again replaces the stored view. The earlier view stays a
            // child of the placeholder.
            _raceMilestones[milestoneNumber] = raceMilestoneView;
            _raceMilestonePlaceholder.AddChild(raceMilestoneView);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a number that was never added.
        /// </summary>
        public void SetMilestoneWinState(int milestoneNumber) => _raceMilestones[milestoneNumber].SetStateWin();

        public void AddPuddleView(IHorseRacePuddleView puddleView, float positionPercent)
        {
            puddleView.SetPosition(positionPercent * PuddlesContainerWidth);
            _puddlesPlaceholder.AddChild(puddleView);
        }
    }
}
