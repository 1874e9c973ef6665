/*
 * Binds one castle entry in the lobby scene. Under the given root it looks up, by id, the price
 * text, the play button, the win-rewards area and an index-specific tooltip, and wraps the last
 * two in RewardsComponent and TooltipComponent. Button clicks are forwarded to the Clicked event.
 */
using System;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.UI;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.PickCrab.Lobby.Resources.Components
{
    
    internal class PickCrabLobbyCastleComponent : IPickCrabLobbyCastleComponent
    {
        private readonly AbstractTextRendererNode _priceTextRendererNode;

        /// <summary>
        /// Starting with an empty handler means Clicked() can be invoked with no subscribers
        /// without a null check.
        /// </summary>
        public event Action Clicked = () => { };

        public PickCrabLobbyCastleComponent(AbstractNode rootNode, int index, InputManager inputManager)
        {
            var priceHolderNode = rootNode.FindByIdAndVerify<ContainerNode>("amount_text_holder");
            _priceTextRendererNode = priceHolderNode.FindByIdAndVerify<AbstractTextRendererNode>("reward_txt");
            var triggerBtn = rootNode.FindByIdAndVerify<AbstractButtonNode>("game_btn");
            // The lambda reads Clicked at click time, so handlers added after construction still
            // run.
            triggerBtn.Clicked += () => Clicked();
            Index = index;
            RewardsComponent = new RewardsComponent(rootNode.FindByIdAndVerify<AbstractNode>("win_rewards"));
            // The tooltip id depends on the index, so index 2 looks up "game_tooltip_2". The same
            // node is passed as both ControlNode arguments.
            var root = rootNode.FindByIdAndVerify<ControlNode>($"game_tooltip_{index}");
            NotEnoughPointsTooltipComponent = new TooltipComponent(inputManager, root, root);
        }

        public int Index { get; }
        public IRewardsComponent RewardsComponent { get; }
        public ITooltipComponent NotEnoughPointsTooltipComponent { get; }

        public void SetPrice(int price)
        {
            _priceTextRendererNode.SetText(price.ToCommaSeparatedString());
        }
    }
}
