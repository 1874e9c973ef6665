/*
 * Applies server duel messages to the shared PvP data context. On a start message it records the
 * round in the current duel, with the users converted to user models and a start time of the
 * message time plus the countdown. It then passes the same DTO to each module config processor in
 * array order, logging after each one. On a finish message it passes the converted end-round users
 * to the event model.
 */
using BB.Features.Pvp.Core.Communication.Converters;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Ixtalor;
using BB.Utils;
using XLog;

namespace BB.Features.Pvp.Core.Modules
{
    internal class PvpDuelConfigProcessor : IPvpDuelConfigProcessor
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(PvpDuelConfigProcessor));
        
        private readonly IPvpDataContext _dataContext;
        private readonly IPvpModuleConfigProcessor[] _processors;
        private readonly IPvpConverter _converter;

        public PvpDuelConfigProcessor(IPvpDataContext dataContext, IPvpModuleConfigProcessor[] processors, IPvpConverter converter)
        {
            _dataContext = dataContext;
            _processors = processors;
            _converter = converter;
        }

        public void ProcessDuelStart(PvpDuelStartDto dto)
        {
            // Start time is the DTO's GetTime() plus roundStartCountdownSec; for example, a
            // message time of 12:00:00 with a countdown of 5 gives 12:00:05.
            _dataContext.Event.CurrentDuel.Start(
                dto.roundId,
                dto.users.SelectArraySafe(_converter.ConvertToUserModel),
                dto.GetTime().AddSeconds(dto.roundStartCountdownSec));

            // The duel is started before any module processor runs, so processors can read
            // CurrentDuel; an exception in one processor stops the ones after it.
            foreach (var processor in _processors)
            {
                processor.Process(dto);
                Log.Info($"Process config by {processor.GetType().Name} done");
            }
        }

        public void ProcessDuelFinish(PvpDuelFinishDto dto)
        {
            _dataContext.Event.FinishDuel(_converter.ConvertToEndRoundUserModel(dto.users));
        }
    }
}
