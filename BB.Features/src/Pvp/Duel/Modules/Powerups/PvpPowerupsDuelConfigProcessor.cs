/*
 * Converts the whole duel start message into the powerups model and stores it on the powerups info
 * provider.
 */
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Communication.Dtos;

namespace BB.Features.Pvp.Duel.Modules.Powerups
{
    internal class PvpPowerupsDuelConfigProcessor : IPvpDuelConfigProcessor
    {
        private readonly IPvpPowerupsInfoProvider _infoProvider;
        private readonly IPvpPowerupDataConverter _converter;

        public PvpPowerupsDuelConfigProcessor(IPvpPowerupsInfoProvider infoProvider, IPvpPowerupDataConverter converter)
        {
            _infoProvider = infoProvider;
            _converter = converter;
        }

        /// <summary>
        /// The converter receives the full DTO rather than only the powerup list.
        /// </summary>
        public void Process(PvpDuelStartDto dto) =>
            _infoProvider.Powerups = _converter.ToPowerupsModel(dto);
    }
}
