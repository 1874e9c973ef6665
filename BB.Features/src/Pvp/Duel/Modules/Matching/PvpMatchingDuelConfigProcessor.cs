/*
 * Picks the opponent out of the duel start message. It takes the first listed user whose id
 * differs from the local user's id, converts that user to a user model and stores it on the
 * matching module's info provider.
 */
using System.Linq;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Communication.Converters;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Modules.Matching.Controllers;
using BB.Features.Pvp.Duel.Communication.Dtos;

namespace BB.Features.Pvp.Duel.Modules.Matching
{
    internal class PvpMatchingDuelConfigProcessor : IPvpDuelConfigProcessor
    {
        private readonly IPvpConverter _converter;
        private readonly IPvpDataContext _context;
        private readonly IPvpMatchingModuleInfoProvider _infoProvider;

        public PvpMatchingDuelConfigProcessor(IPvpConverter converter, IPvpDataContext context, IPvpMatchingModuleInfoProvider infoProvider)
        {
            _converter = converter;
            _context = context;
            _infoProvider = infoProvider;
        }

        /// <summary>
        /// First throws InvalidOperationException when every listed user has the local id. With
        /// more than one other user, only the first in list order is kept.
        /// </summary>
        public void Process(PvpDuelStartDto dto) =>
            _infoProvider.Opponent = _converter.ConvertToUserModel(dto.users.First(x => x.userId != _context.EventInfo.User.UserId));
    }
}
