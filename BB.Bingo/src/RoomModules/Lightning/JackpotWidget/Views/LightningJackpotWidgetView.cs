/*
 * Drives the in-room Lightning jackpot widget by switching named states and texts on nodes found
 * by id under the root node. Tier nodes and texts are found again by their lowercase tier name on
 * every call. Bar slots are cached only by SetProgressBarItems, so that call must come before any
 * ShowBarIndicator. Jackpot amounts are set either from each tier's value or from its promo value.
 * During an increment, the new amounts show at once and the method then waits the given time on
 * the frame pulse before the end sound. The promo timer view and its holder come from a
 * PromoTimerHolderComponent over the same root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget.Views
{
    /// <summary>
    /// The room's Lightning jackpot widget: the four jackpot tiers (as the mini game's widget), the
    /// bar of completed-card slots ("bar_item_{n}"), the increment promo and the tooltip.
    /// </summary>
    internal class LightningJackpotWidgetView : UiControl, ILightningJackpotWidgetView
    {
        private static readonly LightningJackpotType[] JackpotTypes =
            { LightningJackpotType.Mini, LightningJackpotType.Minor, LightningJackpotType.Major, LightningJackpotType.Grand };

        private readonly IControlComponentHolder _barStates;
        private readonly IControlComponentHolder _incrementPromoStates;
        private readonly AbstractTextRendererNode _promoTimerText;
        private readonly PromoTimerHolderComponent _promoTimerHolder;
        /// <summary>
        /// Starts empty, so any ShowBarIndicator call before SetProgressBarItems is out of range.
        /// </summary>
        private IReadOnlyList<IControlComponentHolder> _barItems = new IControlComponentHolder[0];

        public LightningJackpotWidgetView([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            Tooltip = new LightningJackpotWidgetTooltipComponent(rootNode.FindById<ContainerNode>("tooltip"));
            TooltipButton = new LightningJackpotWidgetTooltipButtonComponent(rootNode.FindById<AbstractButtonNode>("btn_tooltip"));
            JackpotsIncrementTargetPlaceholder = rootNode.FindById<ContainerNode>("increment_target_ph");
            _barStates = rootNode.FindById<IControlComponentHolder>("bar");
            _incrementPromoStates = rootNode.FindById<IControlComponentHolder>("increment_promo");
            _promoTimerText = rootNode.FindById<AbstractTextRendererNode>("tf_promo_timer");
            _promoTimerHolder = new PromoTimerHolderComponent(rootNode);
        }

        public ILightningJackpotWidgetTooltipComponent Tooltip { get; }

        public ILightningJackpotWidgetTooltipButtonComponent TooltipButton { get; }

        public IFramePulse FramePulse => _rootNode.GetFramePulse();

        public ContainerNode JackpotsIncrementTargetPlaceholder { get; }

        /// <summary>
        /// Converts the placeholder's local position into world space through its parent's
        /// transform.
        /// </summary>
        public Vector2D JackpotsIncrementTargetWorldPosition =>
            JackpotsIncrementTargetPlaceholder.Parent.CalculateLocalToWorld(JackpotsIncrementTargetPlaceholder.TransformModel.Position);

        /// <summary>
        /// This is always 0, so this widget reports no time to wait for a promo-state show.
        /// </summary>
        public float ShowPromoStateDurationMs => 0f;

        public void ActivateJackpots(IReadOnlyList<LightningJackpotModel> jackpots, bool manuallyActivated, bool isDoublePromoActive)
        {
            foreach (var jackpot in jackpots)
            {
                // With the double promo active, the text shows PromoValue instead of Value.
                SetJackpotText(jackpot.Type, isDoublePromoActive ? jackpot.PromoValue : jackpot.Value);
                // Enabled maps to "activated" and Locked maps to "lock". Every other state falls
                // through to "disabled".
                var state = jackpot.State == LightningJackpotState.Enabled ? "activated"
                    : jackpot.State == LightningJackpotState.Locked ? "lock" : "disabled";
                // A manual activation of an enabled tier plays the "activate" transition instead
                // of jumping to the settled "activated" state. A tier whose node is not found is
                // skipped through the null-conditional.
                Jackpot(jackpot.Type)?.ToState(manuallyActivated && jackpot.State == LightningJackpotState.Enabled ? "activate" : state);
            }
        }

        /// <summary>
        /// Each tier's text shows its incremented amount; the end sound plays when the count is done.
        /// </summary>
        public async Task IncrementJackpotsAsync(IReadOnlyList<LightningJackpotModel> jackpots,
            IReadOnlyList<LightningJackpotAmountModel> incrementedAmounts, int incrementTimeMs, Action playEndIncrementSound,
            CancellationToken token)
        {
            foreach (var jackpot in jackpots)
            {
                // Amounts are matched by tier type, and the first match wins. A tier with no
                // amount keeps its current text.
                var amount = incrementedAmounts.FirstOrDefault(a => a.JackpotType == jackpot.Type);
                if (amount != null)
                {
                    SetJackpotText(jackpot.Type, amount.Amount);
                }
            }

            // The text is already final, so this only paces the count for incrementTimeMs on the
            // widget's frame pulse under the given token.
            await new Monosyne.Actions.Interval.EmptyIntervalAction(incrementTimeMs).StartActionAsync(FramePulse, token);
            // The sound runs only after the wait, and a null callback is allowed.
            playEndIncrementSound?.Invoke();
        }

        public void ShowBar() => _barStates.ToState("show");

        public void HideBar() => _barStates.ToState("hide");

        /// <summary>
        /// The index must be below the count last passed to SetProgressBarItems.
        /// </summary>
        public void ShowBarIndicator(int indicatorIndex) => _barItems[indicatorIndex].ToState("on");

        public void ShowIncrementPromo() => _incrementPromoStates.ToState("show");

        public void HideIncrementPromo() => _incrementPromoStates.ToState("hide");

        public void SetPromoTimerText(string text) => _promoTimerText.ChangeText(text);

        public void HidePromoTimer() => _incrementPromoStates.ToState("hide_timer");

        /// <summary>
        /// This looks the node up by id and does not use _barItems, so it works for any slot that
        /// exists in the scene.
        /// </summary>
        public ContainerNode GetBarFlyItemTargetPlaceholder(int index) => _rootNode.FindById<ContainerNode>($"bar_item_{index}");

        /// <summary>
        /// Only the first itemsCount slots of the bar are used; each starts off.
        /// </summary>
        public void SetProgressBarItems(int itemsCount)
        {
            // For example, itemsCount 3 caches bar_item_0, bar_item_1 and bar_item_2. Later slots
            // are left untouched and are not reset.
            _barItems = Enumerable.Range(0, itemsCount).Select(i => _rootNode.FindById<IControlComponentHolder>($"bar_item_{i}")).ToList();
            _barItems.ForEach(item => item.ToState("off"));
        }

        public bool TryGetPromoTimerView(out IPromoTimerView view) => _promoTimerHolder.TryGetPromoTimerView(out view);

        public bool TryGetPromoTimerHolder(out ContainerNode holder) => _promoTimerHolder.TryGetPromoTimerHolder(out holder);

        /// <summary>
        /// The id is the tier's lowercase name, so Mini looks up "mini". It returns null when no
        /// such node exists.
        /// </summary>
        private IControlComponentHolder Jackpot(LightningJackpotType type) =>
            _rootNode.FindById<IControlComponentHolder>(type.ToString().ToLowerInvariant());

        /// <summary>
        /// The text id is "tf_" plus the lowercase tier name, so Grand uses "tf_grand". A missing
        /// text node is skipped.
        /// </summary>
        private void SetJackpotText(LightningJackpotType type, long amount) =>
            _rootNode.FindById<AbstractTextRendererNode>("tf_" + type.ToString().ToLowerInvariant())?.ChangeText(amount.ToCommaSeparatedString());
    }
}
