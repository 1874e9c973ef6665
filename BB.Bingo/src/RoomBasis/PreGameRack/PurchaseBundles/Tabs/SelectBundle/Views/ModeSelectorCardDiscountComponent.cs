/*
 * Shows the per-mode card discount visuals on the mode selector: on/off discount markers, star
 * covers over modes, a pink star animation, and a badge with the current mode's discount percent.
 * ShowDiscountAnimation sets everything up and marks the component as set up.
 * UpdateDiscountAnimation then refreshes only the badge and star covers when the selected mode
 * changes. HideDiscountAnimation resets everything, but only after a Show. The node dictionaries
 * come from the id formats discount_{0} and stars_cover_{0}, and their integer keys are looked up
 * directly with mode indexes from the model array.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    public class ModeSelectorCardDiscountComponent : IModeSelectorCardDiscountComponent
    {
        private readonly Dictionary<int, ControlNode> _discountHolders;
        private readonly Dictionary<int, ControlNode> _starsCovers;
        private readonly IControlComponentHolder _pinkStarAnim;
        private readonly IControlComponentHolder _modesBadgeDiscount;
        private readonly AbstractTextRendererNode _modeDiscount;

        /// <summary>
        /// Makes HideDiscountAnimation do nothing unless ShowDiscountAnimation ran since the last
        /// hide, so the deactivate states are not replayed on an untouched view.
        /// </summary>
        private bool _discountWasSetup;

        public ModeSelectorCardDiscountComponent(ContainerNode rootNode)
        {
            _discountHolders = rootNode.GetNodesDictionaryByIndexFormat<ControlNode>("discount_{0}");
            _starsCovers = rootNode.GetNodesDictionaryByIndexFormat<ControlNode>("stars_cover_{0}");
            _pinkStarAnim = rootNode.FindByIdAndVerify<IControlComponentHolder>("pink_stars_anim");
            _modesBadgeDiscount = rootNode.FindByIdAndVerify<IControlComponentHolder>("modes_badge_discount");
            _modeDiscount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_mode_discount");
        }

        public void ShowDiscountAnimation(int modeIndex, ModeDiscountModel[] modeDiscounts)
        {
            _discountWasSetup = true;
            SetDiscount(modeDiscounts);
            _pinkStarAnim.ToState("activate");
            UpdateDiscountAnimation(modeIndex, modeDiscounts);
        }

        public void UpdateDiscountAnimation(int modeIndex, ModeDiscountModel[] modeDiscounts)
        {
            SetDiscountModeBadge(modeIndex, modeDiscounts);
            ChangeStarsCoversState(modeIndex, modeDiscounts);
        }

        public void HideDiscountAnimation()
        {
            if (!_discountWasSetup)
                return;
            _discountWasSetup = false;
            _modesBadgeDiscount.ToState("deactivated");
            _discountHolders.ForEach(r => r.Value.ToState("off"));
            _starsCovers.ForEach(r => r.Value.ToState("hide"));
            _pinkStarAnim.ToState("deactivate");
        }

        public AbstractIntervalAction GetDeactivateModesStarsAnimation()
        {
            // Returns the state change as an interval action instead of switching at once, so a
            // caller can place it in an action sequence.
            return _pinkStarAnim.ChangeStateAndWait("deactivate");
        }

        public AbstractIntervalAction GetActivateModesStarsAnimation()
        {
            return _pinkStarAnim.ChangeStateAndWait("activate");
        }

        private static string GetStarCoverAnimationState(
            int currentModeIndex,
            int modeDiscountIndex,
            ModeDiscountModel[] modeDiscounts)
        {
            // Covers show only over higher modes that lack a discount. With current mode 1: modes
            // 0 and 1 give "hide" whatever their discount, mode 2 without a discount gives "show",
            // and mode 2 with a discount gives "hide".
            if (modeDiscountIndex <= currentModeIndex || modeDiscounts[modeDiscountIndex].ModeDiscountAvailable)
                return "hide";
            else
                return "show";
        }

        private void SetDiscount(ModeDiscountModel[] modeDiscountModels)
        {
            // The array position is the dictionary key, so each model needs a matching
            // discount_{index} node or the lookup throws.
            modeDiscountModels.ForEach((model, index) => 
                _discountHolders[index].ToState(model.ModeDiscountAvailable ? "on" : "off"));
        }

        private void ChangeStarsCoversState(int modeIndex, ModeDiscountModel[] modeDiscounts)
        {
            _starsCovers.ForEach(r => r.Value.ToState(GetStarCoverAnimationState(modeIndex, r.Key, modeDiscounts)));
        }

        private void SetDiscountModeBadge(int modeIndex, ModeDiscountModel[] modeDiscounts)
        {
            var discount = modeDiscounts[modeIndex];
            // Resets the badge before checking, so moving to a mode without a discount clears the
            // badge left by the previous mode.
            _modesBadgeDiscount.ToState("deactivated");
            
            if (!discount.ModeDiscountAvailable)
                return;
            _modesBadgeDiscount.ToState("activated");
            // The percent text is written only for a discounted mode; otherwise the old text stays
            // but the badge is deactivated.
            _modeDiscount.SetText(discount.ModeDiscountPercent);
        }
    }
}
