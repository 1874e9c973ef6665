/*
 * Wraps a single wheel wedge node. It writes the wedge's amount text, switches the wedge and its
 * bulb into the jackpot state, and places a reward icon, all through children looked up by id.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views
{
    internal class JackpotWedgeComponent : IJackpotWedgeComponent
    {
        private readonly IControlComponentHolder _wedge;
        private readonly IControlComponentHolder _wedgeBulb;
        private readonly AbstractTextRendererNode _amountTxt;
        private readonly ContainerNode _rewardPh;

        public JackpotWedgeComponent(
            ContainerNode wedge, 
            IControlComponentHolder wedgeBulb)
        {
            // The cast throws InvalidCastException if the wedge node is not a control holder.
            _wedge = (IControlComponentHolder)wedge;
            _wedgeBulb = wedgeBulb;
            _amountTxt = wedge.FindById<AbstractTextRendererNode>("amount_txt");
            _rewardPh = wedge.FindById<ContainerNode>("reward_ph");
        }

        public void SetAmount(long amount)
        {
            // Shows the amount in shortened form rather than in full.
            _amountTxt.SetText(amount.ToShortenedString());
        }

        public void SetJackpot()
        {
            _wedge.ToState("jackpot");
            // The bulb is a separate node, so it is switched to the jackpot state alongside the
            // wedge.
            _wedgeBulb.ToState("jackpot");
        }
        
        public void SetRewardIcon(IContentView rewardView)
        {
            // The icon is scaled proportionally to fit the placeholder.
            _rewardPh.AddWithScaling(rewardView, Monosyne.Renderers.StretchMode.Proportional);
        }
    }
}
