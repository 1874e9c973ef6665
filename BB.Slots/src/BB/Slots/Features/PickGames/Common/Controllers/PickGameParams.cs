/*
 * Carries a pick game's model, index, module and the starting amount applied to every round.
 */
using BB.Slots.Common.Networking.Models;
using BB.Slots.Features.PickGames.Common.Models;

namespace BB.Slots.Features.PickGames.Common.Controllers
{
    internal class PickGameParams
    {
        public int GameIndex;

        public PickGameModel Model;

        public int InitAmount;

        public SlotModule ModuleId;
    }
}
