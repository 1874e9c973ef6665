/*
 * Extends IModuleInfoProvider with mode and bundle selection state. It exposes a BffModel, the
 * current and selected modes with their indexes, a selected bundle, a tutorial flag and the active
 * pre-game rack tab. The selection changes through SelectMode, SelectCurrentMode and
 * SetCurrentMode, and ModeSwitched passes two integers.
 */
using System;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.Common;

namespace BB.Bingo.RoomBasis.Bff.Common
{
    internal interface IBffModuleInfoProvider : IModuleInfoProvider
    {
        event Action<int, int> ModeSwitched;

        BffModel Model { get; }
        bool IsBundleSelected { get; }
        /// <summary>
        /// This property is write-only: the id can be set here but cannot be read back through it.
        /// </summary>
        int SelectedBundleId { set; }
        BundleModel SelectedBundle { get; }
        ModeModel CurrentMode { get; }
        ModeModel SelectedMode { get; }
        int SelectedModeIndex { get; }
        bool IsTutorialInProgress { get; set; }
        PreGameRackTabs PreGameActiveTab { get; set; }

        void SelectMode(int modeIndex);
        void SelectCurrentMode();
        void SetCurrentMode(int modeIndex);
        bool TryGetSelectedModeIndex(out int index);
        int GetCurrentModeIndex();
        bool CheckIsCurrentModeUnlocked();
        int GetMaxModeIndex();
        int GetMaxAvailableModeIndex();
    }
}
