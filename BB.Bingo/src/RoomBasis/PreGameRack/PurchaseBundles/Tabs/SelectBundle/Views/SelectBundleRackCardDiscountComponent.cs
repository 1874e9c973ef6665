/*
 * Turns card-discount bundle models into glow animations for the bundle buttons. It uses two node
 * arrays that are indexed the same way as the discount array it receives. Its methods return
 * composed interval actions without running them, so the caller decides when they play.
 * HideDiscountAnimation is the exception: it switches the glow states to "hide" at once.
 */
using BB.Bingo.RoomModules.CardDiscount.Common.Models;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using StateUtils = BB.MonosyneExt.Utils.StateUtils;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    internal class SelectBundleRackCardDiscountComponent: ISelectBundleRackCardDiscountComponent
    {
        private readonly ControlNode[] _btnGlowAnimationStates;
        private readonly ControlNode[] _btnGlowStates;

        public SelectBundleRackCardDiscountComponent(ControlNode[] btnGlowAnimationStates, ControlNode[] btnGlowStates)
        {
            _btnGlowAnimationStates = btnGlowAnimationStates;
            _btnGlowStates = btnGlowStates;
        }

        public void HideDiscountAnimation()
        {
            _btnGlowStates.ForEach(r => r.ToState("hide"));
        }

        /// <summary>
        /// For each bundle index, changes the glow node to "show" or "hide" according to ShowGlow,
        /// with all indices running in parallel; bundleDiscounts must not be longer than
        /// _btnGlowStates.
        /// </summary>
        public AbstractIntervalAction GetUpdatedGlowStates(CardDiscountBundleModel[] bundleDiscounts)
        {
            AbstractIntervalAction[] actions = bundleDiscounts.SelectArray((discount, index) => new SequenceInterval(
                    StateUtils.ChangeStateAndWait(_btnGlowStates[index], discount.ShowGlow ? "show" : "hide")));
            return new ParallelInterval(actions);
        }

        /// <summary>
        /// A glowing bundle goes "off" and then "on" so its animation restarts, and a non-glowing
        /// one only goes "off". For example, [true, false] gives index 0 off then on and index 1
        /// off, with both running in parallel.
        /// </summary>
        public AbstractIntervalAction GetUpdatedGlowAnimations(CardDiscountBundleModel[] bundleDiscounts)
        {
            AbstractIntervalAction[] actions = bundleDiscounts.SelectArray((discount, index) =>
                discount.ShowGlow ? new SequenceInterval(
                        StateUtils.ChangeStateAndWait(_btnGlowAnimationStates[index], "off"),
                        StateUtils.ChangeStateAndWait(_btnGlowAnimationStates[index], "on")): 
                    new SequenceInterval(StateUtils.ChangeStateAndWait(_btnGlowAnimationStates[index], "off"))
            );
            return new ParallelInterval(actions);
        }
    }
}
