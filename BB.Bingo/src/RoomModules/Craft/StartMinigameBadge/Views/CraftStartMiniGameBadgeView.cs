/*
 * Badge widget that shows the craft and market symbol balances, hosts a countdown timer and raises
 * Clicked when its minigame button is pressed. The constructor looks up each node by id. Each
 * balance setter also switches the widget to its "logo_anim" state.
 */
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Bingo.RoomModules.Craft.StartMinigameBadge.Views
{
    internal class CraftStartMiniGameBadgeView : UiControl, ICraftStartMiniGameBadgeView
    {
        private readonly IControlComponentHolder _widgetStates;
        private readonly AbstractTextRendererNode _craftSymbolsTextNode;
        private readonly AbstractTextRendererNode _craftMarketSymbolsTextNode;

        /// <summary>
        /// Starts with an empty handler, so the button forwarding can invoke it when nothing has
        /// subscribed.
        /// </summary>
        public event Action Clicked = () => { };

        public CraftStartMiniGameBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _widgetStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("widget");
            _craftSymbolsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_event_balance");
            _craftMarketSymbolsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_market_balance");

            TimerComponent = new TimerCountdownComponent(rootNode);
            AddOwnership(TimerComponent);

            rootNode.FindByIdAndVerify<AbstractButtonNode>("minigame_btn").Clicked += () => Clicked();
        }

        public ITimerCountdownComponent TimerComponent { get; }

        public void SetCraftSymbols(int craftSymbols)
        {
            // Runs for the initial balance and for every update, so the widget enters "logo_anim"
            // each time, even when the value is unchanged.
            _craftSymbolsTextNode.SetText(craftSymbols.ToCommaSeparatedString());
            _widgetStates.ToState("logo_anim");
        }

        public void SetMarketCurrencySymbols(int marketCurrencySymbols)
        {
            _craftMarketSymbolsTextNode.SetText(marketCurrencySymbols.ToCommaSeparatedString());
            _widgetStates.ToState("logo_anim");
        }
    }
}
