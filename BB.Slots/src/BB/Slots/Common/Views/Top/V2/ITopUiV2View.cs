/*
 * Declares the version-two top bar view: it joins the top UI, slot city and content view contracts
 * and exposes the coin icon, tooltip, collection reward, jackpot and reward nodes.
 */
using BB.Assets;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Views.Top.V2
{
    public interface ITopUiV2View : ITopUiView, ISlotCityView, IContentView
    {
        SpriteNode CoinIcon { get; }
        ContainerNode TooltipContainer { get; }
        BitmapTextNode CollectionRewardText { get; }
        BitmapTextNode JackpotText { get; }
        ContainerNode RewardContainer { get; }

        ButtonNode CollectionPanelFakeButton { get; }
    }
}
