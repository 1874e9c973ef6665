/*
 * Drives the state holders of the hidden-items panel on a card: the panel's slot count, its boost
 * mode, each item's mode and completion, and the world position that items fly to. The constructor
 * looks up every holder and node by id once and keeps them for the component's lifetime.
 */
namespace BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views
{
	using System.Collections.Generic;
	using System.Linq;
	using BB.MonosyneExt;
	using BB.MonosyneExt.Utils;
	using Monosyne;
	using Monosyne.Scene.Components;
	using Monosyne.Scene.V3;


	internal class HiddenItemsCardPanelComponent : IHiddenItemsCardPanelComponent
	{
		private readonly IControlComponentHolder			_itemsPanelStates;
		private readonly IControlComponentHolder			_boostStates;
		private readonly List<IControlComponentHolder>		_panelItemsStates;
		private readonly List<IControlComponentHolder>		_panelItemsModeStates;
		private readonly List<ContainerNode>				_panelItemNodes;


		public HiddenItemsCardPanelComponent(AbstractNode rootNode)
		{
			_itemsPanelStates													= rootNode.FindByIdAndVerify<IControlComponentHolder>("items_panel");
			_boostStates														= rootNode.FindByIdAndVerify<IControlComponentHolder>("items_panel_mode");
			// Nodes and state holders are found with the same item_{0} pattern.
			// ShowCompletedPanelItem and GetFlyTargetPosition index these lists by item number,
			// and an index past the end throws from the list indexer.
			_panelItemNodes														= rootNode.FindByIndexFormat<ContainerNode>("item_{0}").ToList();
			_panelItemsStates													= rootNode.FindByIndexFormat<IControlComponentHolder>("item_{0}").ToList();
			_panelItemsModeStates												= _panelItemNodes.Select(s => s.FindByIdAndVerify<IControlComponentHolder>("modes")).ToList();
		}


		public void SetItemHolderCount(int count)
		{
			// A count of 3 selects the state x3.
			_itemsPanelStates.ToState($"x{count}");
		}


		public void SetPanelItemsMode(int modeIndex)
		{
			_panelItemsModeStates.ForEach(f => f.ToState($"mode_{modeIndex}"));
		}


		public void ShowCompletedPanelItem(int itemIndex)
		{
			_panelItemsStates[itemIndex].ToState("completed");
		}


		public void SetBoostActive(bool active)
		{
			_boostStates.ToState(active ? "boost" : "not_boost");
		}


		public Vector2D GetFlyTargetPosition(int itemIndex)
		{
			return _panelItemNodes[itemIndex].TransformModel.WorldTransform.Position;
		}
	}
}
