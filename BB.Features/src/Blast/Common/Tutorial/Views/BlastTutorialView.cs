/*
 * Binds the tutorial scene. The constructor looks up the skip button, its state container and the
 * fade placeholder by id, and adds a progress bar scale. CreateTooltip wraps a named node in a
 * tooltip component. HideSkipButtonAsync moves the skip container to its hide_button state.
 */
using BB.Assets;
using BB.Features.Blast.Common.Minigame.Views;
using BB.Features.SaveUpGame.Tutorial;
using BB.Features.SaveUpGame.Tutorial.Steps.Common;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3;

namespace BB.Features.Blast.Common.Tutorial.Views
{
  internal class BlastTutorialView : UiControl, IBlastTutorialView
  {
    private readonly IControlComponentHolder _skipButtonStates;

    public BlastTutorialView(ContainerNode rootNode, IHierarchicContentManager contentManager)
      : base(rootNode, contentManager)
    {
      _skipButtonStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_skip_cont");
      FadePlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("fade_ph");
      MiniGameUtils.AddProgressBarScale(rootNode, null, null, "scale_pbar");
      SkipButtonNode = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_skip");
    }

    public AbstractButtonNode SkipButtonNode { get; }
    
    public ContainerNode FadePlaceholder { get; }
    
    public ISaveUpTutorialTooltipComponent CreateTooltip(string nodeId)
    {
      // The same nodeId serves both to find the node and to label the null check on it.
      var node = _rootNode.FindByIdAndVerify<AbstractNode>(nodeId).VerifyElementNotNull(nodeId);
      return new SaveUpTutorialTooltipComponent(nodeId, node);
    }

    public System.Threading.Tasks.Task HideSkipButtonAsync()
    {
      // The intro controller awaits this task together with the bush shake and the impression
      // call.
      return _skipButtonStates.ToStateAsync("hide_button");
    }
  }
}
