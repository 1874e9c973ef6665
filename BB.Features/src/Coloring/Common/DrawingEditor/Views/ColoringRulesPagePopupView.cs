/*
 * Shows the coloring rules page. The close and play buttons both close the popup, and play also
 * answers the Enter key when the keyboard settings ask for it. The rules animation switches to
 * "show" while showing and back to "default" while hiding, each before the base handling runs.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Coloring.Common.DrawingEditor.Views {
  internal class ColoringRulesPagePopupView : Popup<Unit>, IColoringRulesPagePopupView {
    private readonly IControlComponentHolder _rulesStates;

    public ColoringRulesPagePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings)
      : base(rootNode, contentManager) {
      _rulesStates = _rootNode.FindById<IControlComponentHolder>("rules_anim");
      HandleCloseButton(_rootNode.FindById<AbstractButtonNode>("btn_close"));

      var btnPlay = _rootNode.FindById<AbstractButtonNode>("btn_play");
      HandleCloseButton(btnPlay);
      btnPlay.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
    }

    protected override void OnShowing() {
      _rulesStates.ToState("show");
      base.OnShowing();
    }

    protected override void OnHiding() {
      _rulesStates.ToState("default");
      base.OnHiding();
    }
  }
}
