/*
 * On duel start, converts the start DTO into a powerups model and stores it on the shared info
 * provider. The updaters later read it through Powerups.Opponent, so this has to run before any
 * updater does.
 */
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Communication.Dtos;

namespace BB.Features.Pvp.Duel.Modules.Powerups
{
    internal class PvpPowerupsModuleConfigProcessor : IPvpModuleConfigProcessor
    {
        private readonly IPvpPowerupsInfoProvider _infoProvider;
        private readonly IPvpPowerupDataConverter _converter;

        public PvpPowerupsModuleConfigProcessor(IPvpPowerupsInfoProvider infoProvider, IPvpPowerupDataConverter converter)
        {
            _infoProvider = infoProvider;
            _converter = converter;
        }

        public void Process(PvpDuelStartDto dto)
        {
            // Replaces the whole model on every call. Nothing is merged with an earlier value.
            _infoProvider.Powerups = _converter.ToPowerupsModel(dto);
        }
    }
}
