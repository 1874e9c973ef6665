/*
 * Round data: the balloons to create and the tutorial flag, which the views factory uses to enable
 * pointers.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Balloons.Common.Models
{
    internal class BalloonsRoundModel
    {
        public readonly IReadOnlyList<BalloonModel> Balloons;
        public readonly bool IsTutorialEnabled;
        
        public BalloonsRoundModel(IReadOnlyList<BalloonModel> balloons, bool isTutorialEnabled)
        {
            Balloons = balloons;
            IsTutorialEnabled = isTutorialEnabled;
        }
    }
}
