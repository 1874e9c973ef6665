/*
 * Shows a popup where the player picks a play mode, and returns the chosen mode as a string. The
 * constructor makes every button with a non-blank id close the popup, and the button's id, minus
 * "btn_", becomes the result. The With… methods then fill in the per-mode minimum bets, the
 * progressive level state and the per-mode promotion badges. Each finds its layout nodes by id,
 * and a missing mode container is skipped rather than treated as an error.
 */
using BB.Assets;
using BB.Slots.Common.Data;
using BB.Slots.Common.Ui.Popups.Base;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Collections.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Slots.Common.Ui.Popups
{
    [SlotResource(SlotPackages.Popups, GraphicPath)]
    public class ChoosePlayModePopup : Popup<string>, IChoosePlayModePopup
    {
        private const string GraphicPath = "choose_play.object";

        public ChoosePlayModePopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            IgnoreBackButton();
            foreach (var button in rootNode.FindByType<ButtonNode>())
            {
                if (!string.IsNullOrWhiteSpace(button.Id))
                {
                    // The result is the id with "btn_" removed, so a button with id "btn_x" closes
                    // the popup with "x". Replace removes every occurrence of "btn_", not only a
                    // leading one.
                    HandleCloseButton(button, button.Id.Replace("btn_", string.Empty));
                }
            }
        }

        public void WithPlayModeBets(IReadOnlyDictionary<string, int> betsByModes)
        {
            foreach (var betsByMode in betsByModes)
            {
                // Dictionary keys are used as container ids. A mode with no matching container is
                // skipped by the null-conditional call.
                var buttonNode = Content.FindById<ContainerNode>(betsByMode.Key);
                buttonNode?.ChangeText(betsByMode.Value.ToCommaSeparatedString(), "tf_min_bet");
            }
        }

        public void WithProgressiveLevel(int level)
        {
            var levels = Content.FindById<IControlComponentHolder>("levels");
            var state = CommonEventNames.GetProgressiveLevelEvent(level);
            levels.ToStateSafe(state);
        }

        public void WithPromotion(PromotionType promoType, string promoMode)
        {
            var promoModeContainer = Content.FindById<ContainerNode>(promoMode);
            if (promoModeContainer == null)
            {
                return;
            }

            var promoHolders = promoModeContainer.FindAllById<IControlComponentHolder>("promo");
            foreach (var promoHolder in promoHolders)
            {
                // The state name comes from the enum's numeric value, so a value of 2 gives
                // "type_2". Every "promo" holder inside the mode container gets the same state.
                promoHolder.ToStateSafe($"type_{(int)promoType}");
            }
        }
    }
}
