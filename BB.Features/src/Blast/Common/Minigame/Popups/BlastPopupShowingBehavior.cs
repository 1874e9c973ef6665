/*
 * Sets the showing and hiding options for Blast popups from constructor flags, and adds a popup's
 * own hide animation to the hide sequence when the popup has one. Every popup blocks input while
 * shown and is destroyed on hide. Fading, scaling, non-closable input handling and stopping with
 * the controller are each turned on by a flag.
 */
using BB.Controllers;
using BB.Features.Blast.Common.Minigame.Popups.Views.Common;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Features.Blast.Common.Minigame.Popups
{
  internal class BlastPopupShowingBehavior : GenericShowingBehavior
  {
    /// <summary>
    /// A shared instance with fading and scaling on and every other flag off.
    /// </summary>
    public static readonly BlastPopupShowingBehavior Default = new BlastPopupShowingBehavior(true);

    /// <summary>
    /// An instant show has no fade; a non-closable popup ignores taps outside and the back button;
    /// when hiding breaks the controller, the popup stops with its controller.
    /// </summary>
    public BlastPopupShowingBehavior(bool withFade = true, bool scalable = true, bool isPopupHidingBreaksController = false,
      bool isPopupShowingNonClosable = false, bool instantShow = false, bool keepViewContext = true)
    {
      ShowOptions = ShowingBehaviorOptions.BlockInput;
      HideOptions = ShowingBehaviorOptions.DestroyOnHide;

      if (isPopupShowingNonClosable)
      {
        ShowOptions |= ShowingBehaviorOptions.NoOffClick | ShowingBehaviorOptions.BlockHardwareBack;
      }

      if (isPopupHidingBreaksController)
      {
        ShowOptions |= ShowingBehaviorOptions.ListenStopPopupIfControllerIsDead;
      }

      // instantShow overrides withFade and removes the fade from both showing and hiding.
      if (withFade && !instantShow)
      {
        ShowOptions |= ShowingBehaviorOptions.FadeOut;
        HideOptions |= ShowingBehaviorOptions.FadeOut;
      }

      if (scalable)
      {
        ShowOptions |= ShowingBehaviorOptions.Scalable;
        ScalableSettings = new ScalableSettings(0.75f, 1.0f, 1.3333334f, 1.7786666f);
      }
    }

    protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
    {
      // Only popups that implement IBlastHidablePopupView get the extra part. That part runs their
      // HideAsync and is added before the base hide parts are built.
      IBlastHidablePopupView blastHidablePopupView = child as IBlastHidablePopupView;

      if (blastHidablePopupView != null)
      {
        PartBehavior hideBehavior = new PartBehavior(view,
          () => { },
          () => blastHidablePopupView.HideAsync(),
          () => { });

        builder.AddPart(hideBehavior);
      }

      base.OnBuildHide(builder, view, child);
    }
  }
}
