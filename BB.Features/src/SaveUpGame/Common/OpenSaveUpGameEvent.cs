/*
 * Immutable event naming which save-up game to open, its type and whether it has expired. All
 * three fields are set once in the constructor.
 */
using BB.Controllers;

namespace BB.Features.SaveUpGame.Common
{
    public class OpenSaveUpGameEvent : IEvent
    {
        public readonly int SaveUpGameId;
        public readonly SaveUpGameType Type;
        public readonly bool IsExpired;

        public OpenSaveUpGameEvent(int saveUpGameId, SaveUpGameType type, bool isExpired)
        {
            SaveUpGameId = saveUpGameId;
            Type = type;
            IsExpired = isExpired;
        }
    }
}
