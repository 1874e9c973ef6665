/*
 * Holds string keys for custom reel components; each value is produced by nameof and so equals its
 * own identifier, which means renaming a constant also changes the string it stores.
 */
namespace BB.Features.Reels
{
    public static class CustomComponentNames
    {
        public const string SymbolSize = nameof(SymbolSize);
        public const string AfterResizeCorrection = nameof(AfterResizeCorrection);
        public const string LateSymbolUpdate = nameof(LateSymbolUpdate);
        public const string KeepAnimation = nameof(KeepAnimation);
        public const string BrakingCorrection = nameof(BrakingCorrection);
    }
}
