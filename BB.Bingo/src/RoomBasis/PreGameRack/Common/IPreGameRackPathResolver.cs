/*
 * Declares resolvers that return string paths for rack views, info pages, the mode selector, the
 * tutorial and the pre-round widget wrapper.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.Common {
    internal interface IPreGameRackPathResolver {
        string ResolveRoomInfoViewPath();

        string ResolveCommonInfoPageViewPath();

        string ResolveBoostersInfoPageViewPath();

        string ResolveBoostersInfoMultiPageViewPath(int page);

        /// <summary>
        /// Follows the Try pattern: the bool reports whether a path was resolved into the out
        /// value.
        /// </summary>
        bool TryResolveInfoPageResourceConfigPath(out string path);

        string ResolveModeSelectorObjectPath();

        string ResolveModesTutorialPath();

        string ResolvePreRoundWidgetWrapperPath();
    }
}
