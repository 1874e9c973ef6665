/*
 * Copies the duel start settings into the shared info provider: the ball interval, wrapped in
 * PvpBallPanelInfoModel, and the round length.
 */
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Communication.Dtos;

namespace BB.Features.Pvp.Duel.Modules.BallPanel {
    internal class PvpBallPanelModuleConfigProcessor : IPvpModuleConfigProcessor {
        private readonly IPvpBallPanelModuleInfoProvider _infoProvider;

        public PvpBallPanelModuleConfigProcessor(IPvpBallPanelModuleInfoProvider infoProvider) {
            _infoProvider = infoProvider;
        }

        public void Process(PvpDuelStartDto dto) {
            _infoProvider.BallPanel = new PvpBallPanelInfoModel(dto.timeBetweenBallsMs);
            // The DTO gives seconds, which become a TimeSpan; for example, 90 gives 1:30.
            _infoProvider.RoundDuration = System.TimeSpan.FromSeconds(dto.roundDurationSec);
        }
    }
}
