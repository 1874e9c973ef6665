/*
 * Controls how the jackpot wheel slows and stops so that it lands inside the winning sector. It
 * tunes the number of braking circles from where the wheel is now, highlights the winning wedge
 * before the final jump, and picks the stop angle at a set fraction of the sector. It relies on
 * SectorsAngles being a descending list of sector boundaries with one more entry than there are
 * wedges, as built by the lifecycle unit.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Views;
using BB.Features.Utils.Wheel;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel
{
    internal class BigWinJackpotWheelRotationExecutor : WheelRotationExecutor
    {
        private readonly int _minStoppingSectorsCount;
        private readonly float _sectorStopFraction;
        private readonly AbstractNode _circle;
        private readonly IJackpotWheelView _wheelView;
        
        /// <summary>
        /// The base executor rotates view.Circle, is driven by the view's frame pulse and uses the
        /// game's random source. The same circle node is kept here so that StopAsync can read its
        /// current angle.
        /// </summary>
        public BigWinJackpotWheelRotationExecutor(IJackpotWheelView view, int minStoppingSectorsCount, float sectorStopFraction) : base(
            view.Circle,
            view.FramePulse,
            view.Content.Game.Random)
        {
            _wheelView = view;
            _circle = view.Circle;
            _minStoppingSectorsCount = minStoppingSectorsCount;
            _sectorStopFraction = sectorStopFraction;
        }

        public override Task StopAsync(int? winnerSectorId = null, int brakingFullCircleCount = 2)
        {
            // Reduces the accumulated rotation to one turn so it can be compared with the sector
            // boundaries.
            var currentCircleAngle = _circle.TransformModel.Angle % 360;
            var currentClosestSectorIndex = 0;
            
            // Boundaries descend, so sector i covers angles up to SectorsAngles[i] and down to
            // SectorsAngles[i+1]. With 8 wedges the boundaries are 382, 337, 292, 247, 202, 157,
            // 112, 67 and 22, and an angle of 100 falls in sector 6. If no sector matches, the
            // index stays 0.
            for (var i = 0; i < RotationParameters.SectorsAngles.Length - 1; i++)
            {
                if (RotationParameters.SectorsAngles[i] > currentCircleAngle && RotationParameters.SectorsAngles[i + 1] <= currentCircleAngle)
                {
                    currentClosestSectorIndex = i;
                    break;
                }
            }

            // The computed count replaces the brakingFullCircleCount argument. With 8 wedges,
            // sector 6 and three minimum stopping sectors, winner 2 gives a gap of 4, which
            // exceeds 3, so there are 0 circles. Winner 5 gives a gap of 1, so the count stays 1.
            // For sector 1 and winner 4, the else branch gives 1 + 9 - 4 - 3 - 1 = 2 > 0, so the
            // count stays 1. If winnerSectorId is null, every lifted comparison is false and the
            // count stays 1.
            var adjustedCircleCount = 1;
            if (currentClosestSectorIndex > winnerSectorId)
            {
                var closestSectorDifference = currentClosestSectorIndex - winnerSectorId;
                var differenceBetweenClosestAndMinStopping = closestSectorDifference - _minStoppingSectorsCount;
                if (differenceBetweenClosestAndMinStopping > 0)
                {
                    adjustedCircleCount -= 1;
                }
            } 
            else if (currentClosestSectorIndex == 0 && currentCircleAngle < RotationParameters.SectorsAngles[RotationParameters.SectorsAngles.Length - 1]) 
            {
                adjustedCircleCount -= 1;
            }
            else 
            {
                var closestSectorIndexFromStart = currentClosestSectorIndex + RotationParameters.SectorsAngles.Length;
                var closestSectorDifference = closestSectorIndexFromStart - winnerSectorId; 
                var differenceBetweenClosestAndMinStopping = closestSectorDifference - _minStoppingSectorsCount - 1; 
                if (differenceBetweenClosestAndMinStopping <= 0)
                {
                    adjustedCircleCount += 1;
                }
            }

            return base.StopAsync(winnerSectorId, adjustedCircleCount);
        }
        
        protected override Task JumpToMiddleAsync(
            int stopAngle,
            IReadOnlyList<int> sectorAngles,
            int jumpDuration)
        {
            _wheelView.HighlightWedge(RotationParameters.WinnerSectorId);
            return base.JumpToMiddleAsync(stopAngle, sectorAngles, jumpDuration);
        }

        protected override int CalculateStopAngle(Parameters parameters)
        {
            // The winning wedge's end is at WinnerSectorId + 1, which the extra array entry always
            // provides. Because boundaries descend, the result lies between the sector's start and
            // end. For sector 2 (292 to 247) with a fraction of 0.5, the result is 292 - 45 * 0.5
            // = 269.5, which truncates to 269.
            var winnerSectorStart = parameters.SectorsAngles[parameters.WinnerSectorId];
            var winnerSectorEnd = parameters.SectorsAngles[parameters.WinnerSectorId + 1];
            return (int)(winnerSectorStart - (winnerSectorStart - winnerSectorEnd) * _sectorStopFraction);
        }
    }
}
