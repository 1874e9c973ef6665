/*
 * Switches a dish's credits reward display between an animation mode and a static mode. It fills
 * every original-reward text with the credits amount, formatted with commas.
 */
using System.Collections.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
  internal class ChefDishPromoCreditsAnimationComponent : IChefDishPromoCreditsAnimationComponent
  {
    private readonly List<AbstractTextRendererNode> _originalRewardTexts;
    private readonly IControlComponentHolder _animationStates;
    private readonly IControlComponentHolder _staticStates;

    public ChefDishPromoCreditsAnimationComponent(ContainerNode rootNode)
    {
      _originalRewardTexts = rootNode.FindAllById<AbstractTextRendererNode>("tf_original_reward");
      _animationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("benefit_anim");
      _staticStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("reward_container");
    }

    public void SetupOriginalReward(long creditsAmount)
    {
      // Formatted once and written to every copy of the text.
      string creditsAmountText = creditsAmount.ToCommaSeparatedString();
      _originalRewardTexts.ForEach(t => t.ChangeText(creditsAmountText));
    }

    public void AnimatePromo()
    {
      _animationStates.ToState("promo_anim");
    }

    public void ToAnimationMode()
    {
      // Animation mode resets the animation to "default" and hides the static container. Static
      // mode does the reverse, so these two calls leave only one of the two showing.
      _animationStates.ToState("default");
      _staticStates.ToState("hide");
    }

    public void ToStaticMode()
    {
      _staticStates.ToState("show");
      _animationStates.ToState("empty");
    }
  }
}
