/*
 * Holds the bff model for the room and answers mode and bundle queries against it. Collect
 * converts the bff part of the module DTO when present and reports the id "bff" with the active
 * flag. The current mode lives in the Selected flags of the ModeModel array, and SelectedMode
 * overrides it once assigned. Setting a bundle id resolves the matching BundleModel across all
 * modes. Most members assume Model is set and has at least one mode.
 */
using System;
using System.Linq;
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.Common;

namespace BB.Bingo.RoomBasis.Bff.Common
{
    /// <summary>
    /// Base implementation of module info provider
    /// </summary>
    internal class BffModuleInfoProvider : IBffModuleInfoProvider, IModuleCollector
    {
        /// <summary>
        /// Raised by SelectMode with the old and new index; the empty delegate allows invoking it
        /// without a null check.
        /// </summary>
        public event Action<int, int> ModeSwitched = delegate {};

        public const int EmptyBundleId = -1;
        private readonly IBffModuleDataConverter _converter;
        private int _selectedBundleId = EmptyBundleId;
        private ModeModel _selectedMode;

        public BffModuleInfoProvider(IBffModuleDataConverter converter)
        {
            _converter = converter;
        }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var dto = modulesDto.bff;
            // When the DTO has no bff part, Model keeps its previous value, which may be null and
            // makes IsActive false.
            if (dto is object)
            {
                Model = _converter.ToModel(dto);
            }

            return new CollectResult(Id, Type, IsActive);
        }

        public BffModel Model { get; private set; }

        public bool IsActive => (Model != null) && Model.IsActive;

        public string Id => "bff";

        public ModuleType Type => ModuleType.Basis;

        public bool IsBundleSelected => _selectedBundleId != EmptyBundleId;

        public int SelectedBundleId
        {
            set
            {
                _selectedBundleId = value;
                // The id is stored even when the module is inactive, but SelectedBundle is then
                // left unchanged.
                if (!IsActive)
                {
                    return;
                }

                // First throws if no bundle in any mode has this id; EmptyBundleId clears the
                // selection instead.
                SelectedBundle = _selectedBundleId != EmptyBundleId
                    ? Model.Modes.SelectMany(m => m.Bundles).First(b => b.BundleId == _selectedBundleId)
                    : null;
            }
        }

        public BundleModel SelectedBundle { get; private set; }

        /// <summary>
        /// Falls back to the first mode when none is flagged; an empty Modes array throws here.
        /// </summary>
        public ModeModel CurrentMode => Model.Modes.FirstOrDefault(m => m.Selected) ?? Model.Modes[0];

        public ModeModel SelectedMode
        {
            // An explicitly set mode wins, and null falls back to CurrentMode.
            get => _selectedMode ?? CurrentMode;
            set => _selectedMode = value;
        }

        public int SelectedModeIndex => BffExtensions.GetModeIndex(Model, SelectedMode.ModeId);

        public bool IsTutorialInProgress { get; set; }

        public PreGameRackTabs PreGameActiveTab { get; set; }

        public void SelectMode(int modeIndex)
        {
            // The old index is read before SetCurrentMode moves the flags.
            var oldModeIndex = GetCurrentModeIndex();
            SetCurrentMode(modeIndex);
            // SelectedMode is reset so later reads follow the new current mode.
            SelectedMode = CurrentMode;
            ModeSwitched(oldModeIndex, modeIndex);
        }

        public void SelectCurrentMode()
        {
            SelectedMode = CurrentMode;
        }

        public void SetCurrentMode(int modeIndex)
        {
            var modes = Model.Modes;
            for (var i = 0; i < modes.Length; i++)
            {
                // An in-range index leaves exactly one flag set. An out-of-range index clears all
                // flags, so CurrentMode falls back to Modes[0].
                modes[i].Selected = i == modeIndex;
            }
        }

        public bool TryGetSelectedModeIndex(out int index)
        {
            // An index is produced only while a bundle is selected; otherwise it returns -1 and
            // false.
            if (IsBundleSelected)
            {
                index = BffExtensions.GetModeIndex(Model, SelectedMode.ModeId);
                return true;
            }

            index = -1;
            return false;
        }

        public int GetCurrentModeIndex()
        {
            return BffExtensions.GetModeIndex(Model, CurrentMode.ModeId);
        }

        public bool CheckIsCurrentModeUnlocked()
        {
            var currentMode = Model.Modes[GetCurrentModeIndex()];
            return currentMode.Availability.IsUnlocked;
        }

        public int GetMaxModeIndex()
        {
            // Enumerable.Max throws on an empty Modes array.
            return Model.Modes.Max(m => BffExtensions.GetModeIndex(Model, m.ModeId));
        }

        public int GetMaxAvailableModeIndex()
        {
            // Throws InvalidOperationException when no mode is unlocked, because the filtered
            // sequence is empty.
            return Model.Modes.Where(m => m.Availability.IsUnlocked)
                .Max(m => BffExtensions.GetModeIndex(Model, m.ModeId));
        }
    }
}
