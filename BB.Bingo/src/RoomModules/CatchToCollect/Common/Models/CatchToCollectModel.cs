/*
 * Immutable set of settings built from the module DTO by the data converter.
 */
namespace BB.Bingo.RoomModules.CatchToCollect.Common.Models {
    /// <summary>
    ///     Represents general information about catch to collect module.
    /// </summary>
    internal class CatchToCollectModel {
        /// <summary>
        /// File name of the gfx entry without its extension. The path resolver uses it as the
        /// package folder for every mod asset.
        /// </summary>
        public readonly string ModName;
        public readonly string DauberName;
        /// <summary>
        /// Stored as received from the DTO, which may include null.
        /// </summary>
        public readonly int[] EntityKeys;
        /// <summary>
        /// When false, the warning animation path is not resolved.
        /// </summary>
        public readonly bool IsWarningViewEnabled;

        public CatchToCollectModel(string modName, string dauberName, int[] entityKeys, 
            bool warningViewEnabled) {
            ModName = modName;
            DauberName = dauberName;
            EntityKeys = entityKeys;
            IsWarningViewEnabled = warningViewEnabled;
        }
    }
}
