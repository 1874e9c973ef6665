/*
 * Shows the lobby balance in one text node. It can set the balance at once as a comma-separated
 * number, or build an animation action that counts from a previous value to a new one.
 */
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.PickCrab.Lobby.Resources.Components
{
    using BB.MonosyneExt;
    using BB.MonosyneExt.Actions;
    using Monosyne.Utils;


    internal class PickCrabLobbyBalanceComponent : IPickCrabLobbyBalanceComponent
    {
        private readonly AbstractTextRendererNode _balanceTextNode;

        public PickCrabLobbyBalanceComponent(AbstractTextRendererNode balanceTextNode)
        {
            _balanceTextNode = balanceTextNode;
        }

        public void SetBalance(int value)
        {
            _balanceTextNode.SetText(value.ToCommaSeparatedString());
        }

        public AbstractAction GetUpdateBalanceAction(int prevValue, int currentValue, int durationMs)
        {
            // The action is only created here and is not run, so the text stays unchanged until
            // the caller runs the returned action.
            return new AnimateTextLabelIntValueAction(_balanceTextNode, prevValue, currentValue, durationMs, MathHelper.LinearIntInterpolationDelegate);
        }
    }
}
