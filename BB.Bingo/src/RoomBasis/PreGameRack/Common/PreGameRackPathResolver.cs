/*
 * Builds asset paths for the pre-game rack's mode selector, tutorial and info pages from the BFF
 * module model. The three bundle ids are computed on first use and cached, and most view paths are
 * one of those ids plus a fixed object name. Bundle ids and the info page config path are offered
 * only while the BFF module is active.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.Room.Common.AssetsLoader;

namespace BB.Bingo.RoomBasis.PreGameRack.Common
{
    internal class PreGameRackPathResolver : IPreGameRackPathResolver
    {
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IPreGameRackInfoProvider _preGameRackInfoProvider;

        /// <summary>
        /// The ??= caches each id after its first successful resolve, so later changes to the mode
        /// count or selector type do not change the paths. A resolve that throws caches nothing and
        /// throws again on the next access.
        /// </summary>
        private string TutorialBundleId => _tutorialBundleId ??= ResolveModesTutorialPackagePath();
        private string SelectorBundleId => _selectorBundleId ??= ResolveModeSelectorPackagePath();
        private string InfoPageResourceId => _infoPageResourceBundleId ??= ResolveInfoPageResourcePath();

        private string _tutorialBundleId;
        private string _selectorBundleId;
        private string _infoPageResourceBundleId;

        public PreGameRackPathResolver(IBffModuleInfoProvider bffModuleInfoProvider, IPreGameRackInfoProvider preGameRackInfoProvider)
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _preGameRackInfoProvider = preGameRackInfoProvider;
        }

        public string ResolveModeSelectorObjectPath()
        {
            return $"{SelectorBundleId}/mode_selector#.object";
        }

        public string ResolveModesTutorialPath()
        {
            return $"{TutorialBundleId}/tutorial#.object";
        }

        public string ResolveRoomInfoViewPath()
        {
            return $"{InfoPageResourceId}/room_info#.object";
        }

        public string ResolveCommonInfoPageViewPath()
        {
            return $"{InfoPageResourceId}/common_info_page#.object";
        }

        public string ResolveBoostersInfoPageViewPath()
        {
            return $"{InfoPageResourceId}/boosters_info_page#.object";
        }

        public string ResolveBoostersInfoMultiPageViewPath(int page)
        {
            // The page number is inserted as is; for example, page 2 gives
            // "{InfoPageResourceId}/boosters_2_info_page#.object".
            return $"{InfoPageResourceId}/boosters_{page}_info_page#.object";
        }

        public string ResolvePreRoundWidgetWrapperPath()
        {
            // This path is fixed and does not depend on the cached bundle ids or on whether the
            // BFF module is active.
            return $"dynamic/features/bff/pre_round_bff_element_wrapper/scene#.object";
        }

        public bool TryResolveInfoPageResourceConfigPath(out string path)
        {
            if (_bffModuleInfoProvider.IsActive)
            {
                path = $"{InfoPageResourceId}/config.json";
                return true;
            }

            path = null;
            return false;
        }

        public IEnumerable<string> GetMandatoryBundleIds()
        {
            // Because this is an iterator, IsActive is read and the ids are resolved only when the
            // result is enumerated. When the module is inactive, it yields an empty sequence.
            if (_bffModuleInfoProvider.IsActive)
            {
                yield return SelectorBundleId;
                yield return TutorialBundleId;
                yield return InfoPageResourceId;
            }
        }

        string ResolveInfoPageResourcePath()
        {
            return $"dynamic/features/bff/info_page/{_bffModuleInfoProvider.Model.Modes.Length}";
        }

        string ResolveModeSelectorPackagePath()
        {
            BffModel bffModel = _bffModuleInfoProvider.Model;
            // Both skins pick a folder by mode count; for example, Slider with 3 modes gives
            // "dynamic/features/bff/mode_selectors/carousel/3". Any other skin type throws.
            switch (bffModel.ModeSelectorType)
            {
                case ModeSelectorSkinType.Classic:
                {
                    return $"dynamic/features/bff/mode_selectors/classic/{bffModel.Modes.Length}";
                }
                case ModeSelectorSkinType.Slider:
                {
                    return $"dynamic/features/bff/mode_selectors/carousel/{bffModel.Modes.Length}";
                }
                default:
                {
                    throw new InvalidOperationException("Cannot resolve path to mode selector of undefined type");
                }
            }
        }

        string ResolveModesTutorialPackagePath()
        {
            // The folder follows the rack provider's SkinName; for example, "classic" gives
            // "dynamic/features/bingo_modules/purchase_bundles/classic/tutorial".
            return $"dynamic/features/bingo_modules/purchase_bundles/{_preGameRackInfoProvider.SkinName}/tutorial";
        }
    }
}
