/*
 * Round summary view for the piggy lose-cards animation. It looks up every "icon" node and the
 * "cards" and "rewards" nodes once in the constructor, then switches them to named states built
 * from PiggyBingoInfo.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Piggy.Common.Models;
using BB.Features.Models.Piggy;
using BB.Features.Piggy.Common.Views;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Piggy.RoundSummary.Views
{
    internal class PiggyRoundSummaryAnimationView : RoundSummaryPartialViewBase, IPiggyRoundSummaryAnimationView
    {
        private readonly IControlComponentHolder[] _icons;
        private readonly IControlComponentHolder _cards;
        private readonly IControlComponentHolder _rewards;

        public PiggyRoundSummaryAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _icons = rootNode.FindAllById<IControlComponentHolder>("icon").ToArray();
            _cards = rootNode.FindById<IControlComponentHolder>("cards");
            _rewards = rootNode.FindById<IControlComponentHolder>("rewards");
        }

        public Task ShowLoseCardsAnimationAsync(PiggyBingoInfo bingoInfo)
        {
            // State names are built from the data. Tier value 2 gives "icon_2" on every icon, 3
            // loss cards gives "3_card", and bff tier 1 gives "value_1", or "value_1_max" when
            // maxed out. The icons switch without awaiting, so the returned task covers only the
            // cards and rewards.
            _icons.ForEach(i => i.ToStateSafe($"icon_{(int) bingoInfo.PrsTier}"));
            return Task.WhenAll(
                _cards.ToStateSafeAsync($"{bingoInfo.LossCardsCount}_card"),
                _rewards.ToStateSafeAsync($"value_{bingoInfo.BffTier}{(bingoInfo.IsMaxedOut ? "_max" : "")}"));
        }

        /// <summary>
        /// The body is empty; the method is virtual so a derived view can use the meta info.
        /// </summary>
        public virtual void SetData(PiggyInfoModel data)
        {
        }
    }
}
