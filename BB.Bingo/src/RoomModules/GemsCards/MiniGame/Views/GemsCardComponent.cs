/*
 * Wraps one card button of the Gems mini game and exposes its card number and button for picking.
 * The constructor resolves the badge, price and reveal-all nodes, and fills the optional badge
 * with the maximum credits and a chest or default state. The price setters switch the "values"
 * holder between a normal state and a crossed-out promo state. Disable and Enable toggle the card
 * while remembering which tiles they touched. SetupScratch inserts a tiles view and wires the
 * reveal-all button to that view.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    public class GemsCardComponent : IGemsCardComponent
    {
        private const string RewardTextId = "reward_txt";

        private readonly AbstractButtonNode _revealAllButton;
        private readonly ContainerNode _badgeContainer;
        private readonly AbstractTextRendererNode _priceTextNode;
        private readonly AbstractTextRendererNode _oldPriceTextNode;
        private readonly IControlComponentHolder _priceComponentHolder;

        private IReadOnlyList<AbstractButtonNode> _disabledTileButtonsByManualDisableCall;
        private IGemsCardsTilesView _tilesView;

        public GemsCardComponent(AbstractButtonNode rootNode, long maxCreditsAmount, bool isChestCouldBeWon, int index)
        {
            ButtonNode = rootNode;
            CardNumber = index;

            // The badge is optional; when it is absent, SetChestView hands the chest view to the
            // button node instead of a placeholder.
            _badgeContainer = rootNode.FindById<ContainerNode>("badge_cont");
            if (_badgeContainer != null)
            {
                _badgeContainer.FindById<AbstractTextRendererNode>("tf_credits")
                    .SetText(maxCreditsAmount.ToCommaSeparatedString());
                _badgeContainer.FindById<IControlComponentHolder>("badge")
                    .ToState(isChestCouldBeWon ? "chest" : "default");
            }

            // This and valuesContainerNode resolve to the same "values" node. One drives its
            // states and the other is used to find the two text nodes.
            _priceComponentHolder = rootNode.FindById<ControlNode>("values");
            var valuesContainerNode = rootNode.FindById<ControlNode>("values");
            _priceTextNode = valuesContainerNode
                .FindById<ContainerNode>("amount_text_holder")
                .FindById<AbstractTextRendererNode>(RewardTextId);
            _oldPriceTextNode = valuesContainerNode
                .FindById<ContainerNode>("amount_old_text_holder")
                .FindById<AbstractTextRendererNode>(RewardTextId);
            _revealAllButton = rootNode.FindById<AbstractButtonNode>("reveal_all_btn");
        }

        public int CardNumber { get; }
        public AbstractButtonNode ButtonNode { get; }

        public void SetCardPrice(int price)
        {
            _priceComponentHolder.ToState("normal");
            _priceTextNode.SetText(price.ToCommaSeparatedString());
        }

        public void SetCardPromoPrice(int price, int oldPrice)
        {
            _priceComponentHolder.ToState("cross");
            _oldPriceTextNode.SetText(oldPrice.ToCommaSeparatedString());
            _priceTextNode.SetText(price.ToCommaSeparatedString());
        }

        public void Disable()
        {
            ButtonNode.Disabled = true;
            _revealAllButton.Disabled = true;
            // Only tiles that are enabled at this moment are recorded, so tiles that were already
            // disabled stay disabled after Enable.
            _disabledTileButtonsByManualDisableCall = ButtonNode.FindByIndexFormat<AbstractButtonNode>("tile_{0}", 0)
                .Where(w => !w.Disabled).ToList();
            _disabledTileButtonsByManualDisableCall.ForEach(d => d.Disabled = true);
        }

        public void Enable()
        {
            ButtonNode.Disabled = false;
            // Relies on the list stored by Disable, so it must follow a Disable call. The
            // reveal-all button is not touched here.
            _disabledTileButtonsByManualDisableCall.ForEach(d => d.Disabled = false);
        }

        public void SetChestView(IContentView contentView)
        {
            if (_badgeContainer != null)
            {
                _badgeContainer.FindById<ContainerNode>("chest_ph")
                    .AddWithScaling(contentView, StretchMode.Center);
            }
            else
            {
                // Without a badge, the chest view is not placed in a placeholder; only its
                // ownership passes to the card button.
                ButtonNode.AddOwnership(contentView);
            }
        }

        public void SetupScratch(IGemsCardsTilesView tilesView)
        {
            _tilesView = tilesView;
            ButtonNode.FindById<ContainerNode>("tiles_ph").AddChild(tilesView);
            ButtonNode.FindById<ControlNode>("reveal_all_btn_cont").ToState("visible");
            _revealAllButton.Clicked += RevealAll;
        }

        private void RevealAll()
        {
            // Disabled before revealing, so a second click cannot trigger another reveal.
            _revealAllButton.Disabled = true;
            _tilesView.RevealAll();
        }
    }
}
