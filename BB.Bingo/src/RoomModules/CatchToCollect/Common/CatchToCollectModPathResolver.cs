/*
 * Resolves the asset paths of the CatchToCollect mod (idle, show, hide, pick, summary, warning,
 * arrow icon and sounds objects) inside the mod's feature package. Every resolver first needs the
 * CatchToCollect module to be active, because the package folder is the mod name taken from its
 * model. When the per-BFF flag from dynamic config is on and a BFF mode is selected, the file name
 * gets the selected mode index as a suffix. Otherwise the plain file name is used. A failed
 * resolve returns false with a null path.
 */
using Packages;
using BB.Bingo.RoomModules.CatchToCollect.Round;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using DynamicConfig;

namespace BB.Bingo.RoomModules.CatchToCollect.Common {
    internal class CatchToCollectModPathResolver : ICatchToCollectModPathResolver, IModIdlePathResolver,
        IModHideAnimPathResolver, IModShowAnimPathResolver, IModPickPathResolver, IModSummaryPathResolver,
        IModSoundPathResolver {
        /// <summary>
        /// Dynamic config key that turns on per-BFF-mode file names. It is read once, in the
        /// constructor.
        /// </summary>
        private const string PerBffModeActiveConfigKey = "bingo_game:catch_to_collect_per_bff_mode_active";

        private readonly ICatchToCollectModuleInfoProvider _catchToCollectModuleInfoProvider;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        /// <summary>
        /// Stays as read at construction, so later config changes do not affect this instance.
        /// </summary>
        private readonly bool _perBffModeActive;

        public CatchToCollectModPathResolver(ICatchToCollectModuleInfoProvider catchToCollectModuleInfoProvider,
            IDynamicConfig dynamicConfig, IBffModuleInfoProvider bffModuleInfoProvider) {
            _catchToCollectModuleInfoProvider = catchToCollectModuleInfoProvider;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            dynamicConfig.TryGet<bool>(PerBffModeActiveConfigKey, out _perBffModeActive);
        }

        /// <summary>
        /// Every resolver below follows this pattern. Example: with per-BFF mode on and selected
        /// mode index 2, the model name is "item_hide_2.object". With the flag off, with BFF
        /// inactive or with no mode selected, it is "item_hide.object".
        /// </summary>
        public bool TryResolveModHideAnimPath(BingoModifiers mod, out string path) {
            if (mod == BingoModifiers.CatchToCollect && TryGetModName(out string modName)) {
                string modelName;
                // The flag is checked first, so the BFF provider is not queried at all when
                // per-BFF mode is off.
                if (_perBffModeActive && TryGetBffModeIndexId(out string modeIndexId)) {
                    modelName = $"item_hide_{modeIndexId}.object";
                }
                else {
                    modelName = "item_hide.object";
                }

                path = PackageList.GetFeatureModFullPath(modName, modelName);
                return true;
            }

            path = null;
            return false;
        }

        public bool TryResolveModIdlePath(BingoModifiers mod, out string path) {
            if (mod == BingoModifiers.CatchToCollect && TryGetModName(out string modName)) {
                string modelName;
                if (_perBffModeActive && TryGetBffModeIndexId(out string modeIndexId)) {
                    modelName = $"item_idle_{modeIndexId}.object";
                }
                else {
                    modelName = "item_idle.object";
                }

                path = PackageList.GetFeatureModFullPath(modName, modelName);
                return true;
            }

            path = null;
            return false;
        }

        public bool TryResolveModPickPath(BingoModifiers mod, out string path) {
            if (mod == BingoModifiers.CatchToCollect && TryGetModName(out string modName)) {
                string modelName;
                if (_perBffModeActive && TryGetBffModeIndexId(out string modeIndexId)) {
                    modelName = $"item_pick_{modeIndexId}.object";
                }
                else {
                    modelName = "item_pick.object";
                }

                path = PackageList.GetFeatureModFullPath(modName, modelName);
                return true;
            }

            path = null;
            return false;
        }

        public bool TryResolveModShowAnimPath(BingoModifiers mod, out string path) {
            if (mod == BingoModifiers.CatchToCollect && TryGetModName(out string modName)) {
                string modelName;
                if (_perBffModeActive && TryGetBffModeIndexId(out string modeIndexId)) {
                    modelName = $"item_show_{modeIndexId}.object";
                }
                else {
                    modelName = "item_show.object";
                }

                path = PackageList.GetFeatureModFullPath(modName, modelName);
                return true;
            }

            path = null;
            return false;
        }

        /// <summary>
        /// Sounds use the same naming rule as the other resolvers. The result is an array that
        /// holds exactly one path: the per-mode sounds object or the plain one.
        /// </summary>
        public bool TryResolvePriorityOrderedSoundsScenes(BingoModifiers mod, out string[] paths) {
            if (mod != BingoModifiers.CatchToCollect ||
                !TryGetModName(out string modName)) {
                paths = null;
                return false;
            }

            string modelName;
            if (_perBffModeActive && TryGetBffModeIndexId(out string modeIndexId)) {
                modelName = $"sounds_{modeIndexId}.object";
            }
            else {
                modelName = "sounds.object";
            }

            paths = new[] {
                PackageList.GetFeatureModFullPath(modName, modelName)
            };
            return true;
        }

        public bool TryResolveModSummaryPath(BingoModifiers mod, out string path) {
            if (mod == BingoModifiers.CatchToCollect && TryGetModName(out string modName)) {
                string modelName;
                if (_perBffModeActive && TryGetBffModeIndexId(out string modeIndexId)) {
                    modelName = $"item_summary_{modeIndexId}.object";
                }
                else {
                    modelName = "item_summary.object";
                }

                path = PackageList.GetFeatureModFullPath(modName, modelName);
                return true;
            }

            path = null;
            return false;
        }

        /// <summary>
        /// There is no modifier argument here. The warning object resolves only when the module is
        /// active and its model enables the warning view; otherwise the path is null.
        /// </summary>
        public bool TryResolveModWarningAnimPath(out string path) {
            if (TryGetModName(out string modName) &&
                _catchToCollectModuleInfoProvider.Model.IsWarningViewEnabled) {
                string modelName;
                if (_perBffModeActive && TryGetBffModeIndexId(out string modeIndexId)) {
                    modelName = $"item_warning_{modeIndexId}.object";
                }
                else {
                    modelName = "item_warning.object";
                }

                path = PackageList.GetFeatureModFullPath(modName, modelName);
                return true;
            }

            path = null;
            return false;
        }

        /// <summary>
        /// Like the warning resolver, this needs only an active module.
        /// </summary>
        public bool TryResolveArrowIconPath(out string path) {
            if (TryGetModName(out string modName)) {
                string modelName;
                if (_perBffModeActive && TryGetBffModeIndexId(out string modeIndexId)) {
                    modelName = $"item_icon_{modeIndexId}.object";
                }
                else {
                    modelName = "item_icon.object";
                }

                path = PackageList.GetFeatureModFullPath(modName, modelName);
                return true;
            }

            path = null;
            return false;
        }

        /// <summary>
        /// Succeeds only when the BFF module is active and reports a selected mode. The index is
        /// formatted with ToString to build the file-name suffix, for example 3 gives "3".
        /// </summary>
        private bool TryGetBffModeIndexId(out string id) {
            if (_bffModuleInfoProvider.IsActive &&
                _bffModuleInfoProvider.TryGetSelectedModeIndex(out var modeIndex)) {
                id = modeIndex.ToString();
                return true;
            }

            id = string.Empty;
            return false;
        }

        /// <summary>
        /// The model is read only after the IsActive check.
        /// </summary>
        private bool TryGetModName(out string name) {
            if (_catchToCollectModuleInfoProvider.IsActive) {
                name = _catchToCollectModuleInfoProvider.Model.ModName;
                return true;
            }

            name = string.Empty;
            return false;
        }
    }
}
