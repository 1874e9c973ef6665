/*
 * Immutable holder for the time between balls in milliseconds, taken from the duel start DTO.
 */
using BB.Features.Pvp.Duel.Communication.Dtos;

namespace BB.Features.Pvp.Duel.Modules.BallPanel {
    internal class PvpBallPanelInfoModel {
        public readonly int TimeBetweenBallsMs;

        public PvpBallPanelInfoModel(int timeBetweenBallsMs) {
            TimeBetweenBallsMs = timeBetweenBallsMs;
        }
    }
}
