/*
 * Drives the promo sign's states: a plain hot-deal show, a benefit show with its percent text
 * filled in, and hide.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main
{
  internal class ChefMenuPromoBannerComponent : IChefMenuPromoBannerComponent
  {
    private readonly AbstractTextRendererNode _extraDishRewardBannerPercentText;
    private readonly IControlComponentHolder _promoBanner;

    public ChefMenuPromoBannerComponent(ContainerNode rootNode)
    {
      // The sign's state holder is looked up inside "promo_sign_cont", while the percent text is
      // looked up from the root.
      _promoBanner = rootNode.FindByIdAndVerify<AbstractNode>("promo_sign_cont")
        .FindByIdAndVerify<IControlComponentHolder>("promo_sign");
      _extraDishRewardBannerPercentText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_benefit_percent");
    }

    public void ShowHotDeal()
    {
      _promoBanner.ToState("show");
    }

    public void ShowExtraDishReward(int extraDishRewardPercent)
    {
      // The percent is written before the switch to "show_benefit", so the state appears already
      // showing the new value.
      _extraDishRewardBannerPercentText.ChangeText(extraDishRewardPercent.ToString());
      _promoBanner.ToState("show_benefit");
    }

    public void Hide()
    {
      _promoBanner.ToState("hide");
    }
  }
}
