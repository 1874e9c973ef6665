/*
 * Drives the mode selector in the pre-game rack. Everything comes from one root node: plus and
 * minus button components, a progress state holder, per-mode lock and promo markers, progress
 * sounds and a card discount component. Button clicks do not change the mode; they only raise
 * ModeIncreased or ModeDecreased with the neighbouring index. The mode changes only when
 * IncreaseModeTo, DecreaseModeTo or their async forms are called. SetDataModel must come before
 * SetModesView, which applies the selected page and the lock states. CurrentModeIndex is read by
 * the click handlers and the button graying, and only SetMode writes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    internal class ModeSelectorView : UiControl, IModeSelectorView
    {
        private readonly IControlComponentHolder _progStates;
        private readonly Dictionary<int, ControlNode> _lockHolders;
        private readonly Dictionary<int, ControlNode> _promoHolders;
        private readonly IControlComponentHolder _progressSounds;
        private readonly IControlComponentHolder _modeContainerStates;

        /// <summary>
        /// Protected so subclasses can read the mode in effect; only SetMode assigns it.
        /// </summary>
        protected int CurrentModeIndex;
        private int _pageCount;
        private int _selectedPageIndex;
        /// <summary>
        /// Indexed by mode, in step with the keys of _lockHolders.
        /// </summary>
        private ModeAvailabilityStatus[] _modesStates;

        public ModeSelectorView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _progStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("prog_states");
            _lockHolders = rootNode.GetNodesDictionaryByIndexFormat<ControlNode>("lock_{0}");
            _promoHolders = rootNode.GetNodesDictionaryByIndexFormat<ControlNode>("promo_{0}");
            _progressSounds = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_sounds");
            _modeContainerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("mode_container");
            IncreaseButton = new ModeSelectorButtonComponent(rootNode.FindByIdAndVerify<AbstractNode>("btn_plus"));
            DecreaseButton = new ModeSelectorButtonComponent(rootNode.FindByIdAndVerify<AbstractNode>("btn_minus"));
            CardDiscountComponent = new ModeSelectorCardDiscountComponent(rootNode);

            IncreaseButton.Clicked += OnModeIncreased;
            DecreaseButton.Clicked += OnModeDecreased;
        }

        public event Action<int> ModeIncreased = (a) => { };
        public event Action<int> ModeDecreased = (a) => { };

        public IModeSelectorButtonComponent IncreaseButton { get; }

        public IModeSelectorButtonComponent DecreaseButton { get; }

        public IModeSelectorCardDiscountComponent CardDiscountComponent { get; }

        private void OnModeIncreased()
        {
            // With 3 pages, a click at mode 1 raises index 2, and a click at mode 2 raises
            // nothing. The ends are guarded here because the buttons are only grayed, not
            // disabled.
            if (CurrentModeIndex < _pageCount - 1)
                ModeIncreased?.Invoke(CurrentModeIndex + 1);
        }

        private void OnModeDecreased()
        {
            if (CurrentModeIndex > 0)
                ModeDecreased?.Invoke(CurrentModeIndex - 1);
        }

        public void SetDataModel(ModeProgressDataModel model)
        {
            _pageCount = model.PageCount;
            _selectedPageIndex = model.SelectedPageIndex;
            _modesStates = model.ModesStates;
        }

        public virtual void SetModesView()
        {
            // The first mode uses the plain state name, with no _upgrade or _downgrade transition
            // suffix.
            SetMode(_selectedPageIndex, $"mode_{_selectedPageIndex}");
            SetLocked();
        }

        public void ShowButtons()
        {
            DecreaseButton.Disabled = false;
            IncreaseButton.Disabled = false;
            DecreaseButton.SetVisible(true);
            IncreaseButton.SetVisible(true);
        }

        public void HideButtons()
        {
            DecreaseButton.Disabled = true;
            IncreaseButton.Disabled = true;
            DecreaseButton.SetVisible(false);
            IncreaseButton.SetVisible(false);
        }

        public void PlayUnlockModeAnimation(int modeIndex)
        {
            _lockHolders[modeIndex].ToState("unlock_anim");
        }

        public void SetPromoLabels(int[] modeIndexes)
        {
            // Keys come from the promo nodes, so listed indexes without a node are ignored, and
            // every node not listed is turned off.
            _promoHolders.Keys.ForEach(
                key => _promoHolders[key].ToState(modeIndexes.Contains(key) ? "on" : "off"));
        }

        public virtual void IncreaseModeTo(int modeIndex)
        {
            _progressSounds.ToState($"upgrade_{modeIndex}");
            // The state names the mode being left: moving to 2 plays "mode_1_upgrade" with the
            // sound "upgrade_2".
            SetMode(modeIndex, $"mode_{modeIndex - 1}_upgrade");
        }

        public virtual void DecreaseModeTo(int modeIndex)
        {
            // Moving down to 1 plays "mode_2_downgrade" with the sound "downgrade_2", so in both
            // directions the sound is named after the higher mode.
            _progressSounds.ToState($"downgrade_{modeIndex + 1}");
            SetMode(modeIndex, $"mode_{modeIndex + 1}_downgrade");
        }

        public void ShowContent()
        {
            _modeContainerStates.ToState("show");
        }

        public virtual System.Threading.Tasks.Task IncreaseModeToAsync(int modeIndex)
        {
            _progressSounds.ToState($"upgrade_{modeIndex}");
            SetMode(modeIndex, $"mode_{modeIndex - 1}_upgrade");
            // The returned task waits on the plain mode_{index} state of the progress holder
            // rather than the transition state just set.
            return _progStates.WaitForStateAsync($"mode_{modeIndex}");
        }

        public virtual System.Threading.Tasks.Task DecreaseModeToAsync(int modeIndex)
        {
            _progressSounds.ToState($"downgrade_{modeIndex + 1}");
            SetMode(modeIndex, $"mode_{modeIndex + 1}_downgrade");
            return _progStates.WaitForStateAsync($"mode_{modeIndex}");
        }

        private void SetMode(int modeIndex, string state)
        {
            // Set before UpdateButtons so the graying reflects the new mode, not the old one.
            CurrentModeIndex = modeIndex;
            UpdateButtons();
            _progStates.ToState(state);
        }

        private void SetLocked()
        {
            _modesStates
                .ForEach((m, i) =>
                {
                    // Only locks are set here; available modes keep whatever state their lock node
                    // has. Unlocking goes through PlayUnlockModeAnimation.
                    if (m != ModeAvailabilityStatus.Available)
                        _lockHolders[i].ToState("locked");
                });
        }

        private void UpdateButtons()
        {
            // The two checks are independent, so with a single page both buttons are grayed out.
            if (CurrentModeIndex == 0)
                DecreaseButton.SetGrayedOut();
            else
                DecreaseButton.SetActive();
            
            if (CurrentModeIndex == _pageCount - 1)
                IncreaseButton.SetGrayedOut();
            else
                IncreaseButton.SetActive();
        }
    }
}
