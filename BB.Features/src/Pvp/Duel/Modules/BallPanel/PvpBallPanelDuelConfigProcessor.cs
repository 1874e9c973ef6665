/*
 * On duel start, builds the ball panel info from the start DTO's ball call interval and stores it
 * on the info provider, replacing any earlier value.
 */
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Communication.Dtos;

namespace BB.Features.Pvp.Duel.Modules.BallPanel
{
    internal class PvpBallPanelDuelConfigProcessor : IPvpDuelConfigProcessor
    {
        private readonly IPvpBallPanelModuleInfoProvider _infoProvider;

        public PvpBallPanelDuelConfigProcessor(IPvpBallPanelModuleInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public void Process(PvpDuelStartDto dto)
        {
            _infoProvider.BallPanel = new PvpBallPanelInfoModel(dto.ballCallInterval);
        }
    }
}
