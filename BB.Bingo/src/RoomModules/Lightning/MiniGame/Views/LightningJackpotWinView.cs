/*
 * Shows a jackpot win in the lightning mini-game. The constructor finds two state holders and two
 * text nodes by id under the given root node. The other methods then write the new and old amounts
 * as comma-separated text, switch the value display between promo and regular, and return an
 * interval action that plays the badge.
 */
using BB.MonosyneExt.Utils;
using BB.Assets;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using JetBrains.Annotations;
using Monosyne.Utils;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
    internal class LightningJackpotWinView : UiControl, ILightningJackpotWinView
    {
        private readonly IControlComponentHolder _winStates;
        private readonly IControlComponentHolder _promoStates;
        private readonly AbstractTextRendererNode _winAmountText;
        private readonly AbstractTextRendererNode _winOldAmountText;

        public LightningJackpotWinView([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Each lookup happens only once, so every later call reuses these nodes.
            _winStates = rootNode.FindById<IControlComponentHolder>("win_badge");
            _promoStates = rootNode.FindById<IControlComponentHolder>("value");

            _winAmountText = rootNode.FindById<AbstractTextRendererNode>("tf_value");
            _winOldAmountText = rootNode.FindById<AbstractTextRendererNode>("tf_value_old");
        }

        /// <summary>
        /// The action is returned, not run here; the caller decides when it plays.
        /// </summary>
        public AbstractIntervalAction GetShowAction() => 
            _winStates.ChangeStateAndWait("play");

        public void SetAmount(long amount) => 
            _winAmountText.ChangeText(amount.ToCommaSeparatedString());

        public void SetOldAmount(long amount) => 
            _winOldAmountText.ChangeText(amount.ToCommaSeparatedString());

        /// <summary>
        /// Promo and regular are states of the same holder, so each call replaces the state set
        /// before.
        /// </summary>
        public void SetPromoState() => 
            _promoStates.ToState("promo");
        
        public void SetRegularState() => 
            _promoStates.ToState("regular");
    }
}
