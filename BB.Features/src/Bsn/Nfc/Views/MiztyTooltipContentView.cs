/*
 * Wraps the credits part of a tooltip. The constructor looks up a state control and a text node by
 * id; SetCollectedCredits switches the control to its "show" state and then writes the amount
 * through ToCommaSeparatedString.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Bsn.Nfc.Views
{
    internal sealed class MiztyTooltipContentView : UiControl, IMiztyTooltipContentView
    {
        private readonly ControlNode _control;
        private readonly AbstractTextRendererNode _amount;
        
        public MiztyTooltipContentView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _control = _rootNode.FindByIdAndVerify<ControlNode>("tf_credits_states");
            _amount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_credits");
        }
        
        public void SetCollectedCredits(long amount)
        {
            _control.ToState("show");
            _amount.SetText(amount.ToCommaSeparatedString());
        }
    }
}
