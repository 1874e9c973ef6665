/*
 * Market currency display. It looks up a state holder, a text node and a target node by id under
 * the given root, then formats balances and builds balance-change animations. SymbolsFlyTarget
 * reports the target node's world position.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Market.Common.Resources.Views.Components
{
    internal class MarketBalanceComponent : IMarketBalanceComponent
    {
        private readonly IControlComponentHolder _balanceStates;
        private readonly AbstractTextRendererNode _balanceTextNode;
        private readonly AbstractNode _symbolsFlyTarget;

        public MarketBalanceComponent(AbstractNode rootNode)
        {
            _balanceStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("market_currency");
            _balanceTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_market_currency");
            _symbolsFlyTarget = rootNode.FindByIdAndVerify<AbstractNode>("market_currency_target");
        }

        public Vector2D SymbolsFlyTarget
        {
            get { return _symbolsFlyTarget.TransformModel.WorldTransform.Position; }
        }

        public void SetBalance(int balance)
        {
            _balanceTextNode.SetText(balance.ToCommaSeparatedString());
        }

        /// <summary>
        /// Counts the label from oldBalance to newBalance over durationMs, with linear
        /// interpolation and "#,0" grouping. Only an increase also plays the "anim" state in
        /// parallel. For example, 100 to 150 returns a Parallel, while 150 to 100 or an unchanged
        /// value returns the text action alone. The caller has to run the returned action.
        /// </summary>
        public AbstractAction GetBalanceChangeAction(int oldBalance, int newBalance, int durationMs)
        {
            var balanceAction = new AnimateTextLabelIntValueAction(
                _balanceTextNode,
                oldBalance,
                newBalance,
                durationMs,
                MathHelper.LinearIntInterpolationDelegate,
                null,
                "#,0"
            );

            if (newBalance <= oldBalance)
                return balanceAction;

            var stateAction = _balanceStates.ChangeStateAndWait("anim");
            return new Parallel(stateAction, balanceAction);
        }
    }
}
