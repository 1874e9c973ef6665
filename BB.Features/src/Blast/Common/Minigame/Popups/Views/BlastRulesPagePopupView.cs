/*
 * Shows the Blast rules page popup. The close and play buttons both close it, and the play button
 * also answers Enter when the keyboard settings allow. The info button only raises
 * InfoButtonClicked. Showing and hiding switch the rules_anim states, while rules_states toggles
 * between the elite and regular layouts.
 */
using System;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;

namespace BB.Features.Blast.Common.Minigame.Popups.Views
{
  internal class BlastRulesPagePopupView : Popup<Unit>, IBlastRulesPagePopupView
  {
    private readonly IControlComponentHolder _rulesStates;
    private readonly AbstractButtonNode _infoButtonNode;
    private readonly IControlComponentHolder _eliteStates;

    public event Action InfoButtonClicked = () => { };

    public BlastRulesPagePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings)
      : base(rootNode, contentManager)
    {
      _rulesStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("rules_anim");
      _eliteStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("rules_states");
      
      _infoButtonNode = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_info");
      // The event starts with an empty handler, so it is never null when the button is clicked.
      _infoButtonNode.Clicked += () => InfoButtonClicked?.Invoke();
      
      HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close"));

      AbstractButtonNode playButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_play");
      HandleCloseButton(playButton);
      playButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
    }

    /// <summary>
    /// Changes only the button's visibility; its click handler stays attached.
    /// </summary>
    public void SetInfoButtonVisibility(bool isVisible) => _infoButtonNode.Visible = isVisible;

    public void SetEliteStatus(bool withElite) =>
      _eliteStates.ToState(withElite ? "elite" : "regular");

    /// <summary>
    /// The rules animation state follows the popup: it is set to show while the popup opens and
    /// back to default while it hides.
    /// </summary>
    protected override void OnShowing() => _rulesStates.ToState("show");

    protected override void OnHiding() => _rulesStates.ToState("default");
  }
}
