/*
 * Wraps one instant mission reward: a reward view and its description text go into the layout, and
 * a state holder shows it or hides it. HideAsync picks "hide_fly" when withFlying is true and
 * "hide" otherwise, and both show and hide return the transition task for awaiting.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Coloring.Common.DrawingEditor.Views {
  internal class ColoringMissionRewardWrapperView : UiControl, IColoringMissionRewardWrapperView {
    private readonly ContainerNode _rewardPlaceholder;
    private readonly IControlComponentHolder _rewardStates;
    private readonly AbstractTextRendererNode _rewardDescription;

    public ColoringMissionRewardWrapperView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
      _rewardPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("reward_ph");
      _rewardStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("instant_reward_states");
      _rewardDescription = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_instant_reward");
    }

    public void SetRewardView(IContentView view, string description) {
      // The placeholder's container is widened horizontally to fit the added view.
      _rewardPlaceholder.AddWithScalingAndExpandContainerHorizontally(view);
      _rewardDescription.SetText(description);
    }

    public Task ShowAsync() {
      return _rewardStates.ToStateAsync("show");
    }

    public Task HideAsync(bool withFlying) {
      var suffix = withFlying ? "_fly" : "";
      return _rewardStates.ToStateAsync($"hide{suffix}");
    }
  }
}
