/*
 * A Blast continue-play popup whose only control, the continue button, closes it and can also
 * respond to Enter. The hide animation and the ignored back button come from
 * BlastHidablePopupViewBase.
 */
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Features.Utils;

namespace BB.Features.Blast.Common.Minigame.Popups.Views.Common
{
  internal class BlastContinuePlayPopupView : BlastHidablePopupViewBase, IBlastContinuePlayPopupView
  {
    public BlastContinuePlayPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings)
      : base(rootNode, contentManager)
    {
      AbstractButtonNode continueButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_continue");
      HandleCloseButton(continueButton);
      continueButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
    }
  }
}
