/*
 * Game view for the progressive scatter game. At construction it collects every text node for the
 * prize pool, total win and multiplier. WithModel writes the total bet as the prize pool with
 * comma separators. The round controller later fills the total win and multiplier through the two
 * setters. The multiplier uses invariant-culture digits without separators.
 */
using System.Globalization;
using BB.Features.Assets.Common;
using BB.MonosyneExt;
using BB.Slots.Features.PickGames.ScatterGame.Common.Views;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Features.PickGames.ScatterGame.Progressive.Views
{
    internal class ProgressiveScatterView : ScatterPickGameView, IProgressiveScatterView
    {
        /// <summary>
        /// Each id can match several nodes, and all nodes with the same id get the same text.
        /// </summary>
        private readonly AbstractTextRendererNode[] _prizePoolTexts;
        private readonly AbstractTextRendererNode[] _totalWinTexts;
        private readonly AbstractTextRendererNode[] _multiplierTexts;
        
        public ProgressiveScatterView(ContainerNode root, IHierarchicContentManager contentManager,  ICommonSounds commonSounds)
            : base(root, contentManager, commonSounds)
        {
            _prizePoolTexts = root.FindAllById<AbstractTextRendererNode>("tf_prize_pool").ToArray();
            _totalWinTexts = root.FindAllById<AbstractTextRendererNode>("tf_total_win").ToArray();
            _multiplierTexts = root.FindAllById<AbstractTextRendererNode>("tf_multiplier").ToArray();
        }

        public override IPickGameView WithModel(PickGameModel model)
        {
            // The prize pool text is set before the base applies the model.
            ControlNodesUtils.ChangeTexts(_prizePoolTexts, model.TotalBet.ToCommaSeparatedString());
            
            return base.WithModel(model);
        }

        public void SetProgressiveTotalWin(int amount)
        {
            ControlNodesUtils.ChangeTexts(_totalWinTexts, amount.ToCommaSeparatedString());
        }

        /// <summary>
        /// Called with the win divided by the total bet, as a whole number.
        /// </summary>
        public void SetProgressiveMultiplier(int amount)
        {
            ControlNodesUtils.ChangeTexts(_multiplierTexts, amount.ToString(CultureInfo.InvariantCulture));
        }
    }
}
