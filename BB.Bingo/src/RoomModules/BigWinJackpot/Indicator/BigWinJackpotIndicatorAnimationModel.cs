/*
 * Pairs an indicator rotation model with a LastUpdate time that starts at the model's Timestamp;
 * both fields are public and can be changed after construction.
 */
using System;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;

namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator
{
    internal class BigWinJackpotIndicatorAnimationModel
    {
        public DateTime LastUpdate;
        public BigWinJackpotIndicatorModeModel RotationModel;

        public BigWinJackpotIndicatorAnimationModel(BigWinJackpotIndicatorModeModel rotationModel)
        {
            RotationModel = rotationModel;
            LastUpdate = rotationModel.Timestamp;
        }
    }
}
