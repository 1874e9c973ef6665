/*
 * Event model that carries which save-up game variant the event is.
 */
using BB.Features.SaveUpGame;

namespace BB.Features.SpecialEvents.Infrastructure
{
    internal class SaveUpGameEventModel : SpecialEventModelBase
    {
        public readonly SaveUpGameType Type;

        public SaveUpGameEventModel(int id, SaveUpGameType type) : base(id)
        {
            Type = type;
        }
    }
}
