/*
 * Holds the names of game scopes as string constants so they are shared rather than retyped.
 * Root's value is lowercase, while the others match their names' casing.
 */
namespace BB.Features.Composition
{
    public static class GameScopes
    {
        public const string Root = "root";
        public const string Configured = "Configured";
        public const string Authenticated = "Authenticated";
        public const string Slot = "Slot";
        public const string Bingo = "Bingo";
        public const string SlotMap = "SlotMap";
        public const string BingoMap = "BingoMap";
    }
}
