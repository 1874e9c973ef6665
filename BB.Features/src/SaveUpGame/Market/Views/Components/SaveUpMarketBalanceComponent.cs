/*
 * Drives the market currency label and exposes the position of the market_currency_target node.
 * The label can be set at once or animated between two values.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.SaveUpGame.Market.Views.Components
{
    internal class SaveUpMarketBalanceComponent : ISaveUpMarketBalanceComponent
    {
        private readonly AbstractTextRendererNode _balanceTextNode;
        private readonly AbstractNode _symbolsFlyTarget;

        public SaveUpMarketBalanceComponent(AbstractNode rootNode)
        {
            // Both nodes are looked up by id once, at construction.
            _balanceTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_market_currency");
            _symbolsFlyTarget = rootNode.FindByIdAndVerify<AbstractNode>("market_currency_target");
        }

        /// <summary>
        /// Read on each access, so it gives the target node's current transform position.
        /// </summary>
        public Vector2D SymbolsFlyTarget => _symbolsFlyTarget.TransformModel.Position;

        public void SetBalance(int balance)
        {
            // Sets the text at once, with no animation.
            _balanceTextNode.SetText(balance.ToCommaSeparatedString());
        }

        public AbstractAction GetBalanceChangeAction(int oldBalance, int newBalance, int durationMs)
        {
            // Builds an action that moves the label linearly from oldBalance to newBalance over
            // durationMs, formatted "#,0". The caller must run it; nothing changes until then.
            return new AnimateTextLabelIntValueAction(_balanceTextNode, oldBalance, newBalance, durationMs, MathHelper.LinearIntInterpolationDelegate, format: "#,0");
        }
    }
}
