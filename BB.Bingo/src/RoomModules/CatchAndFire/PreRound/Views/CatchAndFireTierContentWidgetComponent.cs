/*
 * Switches the tier content widget between "tier_{n}" and "hide" states. It wraps reward nodes
 * named "rewards_{n}" into reward components, with the node count found once at construction
 * starting from index 0.
 */
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
  internal class CatchAndFireTierContentWidgetComponent : ICatchAndFireTierContentWidgetComponent
  {
    private const string RewardsNodeNameFormat = "rewards_{0}";
    private const string TierStateNameFormat = "tier_{0}";
    private readonly AbstractNode _rootNode;
    private readonly IControlComponentHolder _widgetStates;
    private readonly int _rewardsNodesCount;

    public CatchAndFireTierContentWidgetComponent(AbstractNode rootNode)
    {
      this._rootNode = rootNode;
      this._widgetStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("widget");
      this._rewardsNodesCount = ((IEnumerable<ContainerNode>) rootNode.FindByIndexFormat<ContainerNode>(CatchAndFireTierContentWidgetComponent.RewardsNodeNameFormat, 0)).ToArray<ContainerNode>().Length;
    }

    public void Show(int tier) => this._widgetStates.ToState(string.Format(CatchAndFireTierContentWidgetComponent.TierStateNameFormat, (object) tier));

    public void Hide() => this._widgetStates.ToState("hide");

    public IRewardsComponent[] GetRewardsComponents(int tier)
    {
      // Returns components for indexes tier through count minus one. Example: with 4 nodes and
      // tier 1, the size is 3 and the components wrap rewards_1, rewards_2 and rewards_3. A tier
      // equal to the count gives an empty array; a larger tier gives a negative size, which throws
      // OverflowException.
      int num = this._rewardsNodesCount - tier;
      IRewardsComponent[] rewardComponents = new IRewardsComponent[num];
      for (int index = 0; index < num; ++index)
      {
        rewardComponents[index] = this._rootNode.FindAndWrapWithRewardsComponent(string.Format(CatchAndFireTierContentWidgetComponent.RewardsNodeNameFormat, (object) tier));
        ++tier;
      }
      return rewardComponents;
    }
  }
}
