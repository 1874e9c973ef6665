/*
 * Small ladder reward view: it finds the state holder and its value text node, and returns
 * waitable actions that switch the holder to its show or transition state.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.RoundSummary.Views
{
	public class HammerSummarySmallRewardView : UiControl, IHammerSummarySmallRewardView
	{
		const string PlayStateId = "show";
		const string ChangeStateId = "transition";

		const string StatesHolderId = "ladder_reward";
		const string TextNodeId = "tf_value";

		readonly IControlComponentHolder _stateChangeNode;

		public HammerSummarySmallRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_stateChangeNode = _rootNode.FindById<IControlComponentHolder>(StatesHolderId);
			// The text node is looked up under the same holder that owns the states.
			TextNode = _rootNode.FindById<ControlNode>(StatesHolderId).FindById<AbstractTextRendererNode>(TextNodeId);
		}

		public AbstractTextRendererNode TextNode { get; set; }

		public AbstractAction Change() => _stateChangeNode.ChangeStateAndWait(ChangeStateId);

		public AbstractAction Play() => _stateChangeNode.ChangeStateAndWait(PlayStateId);

		/// <summary>
		/// Writes through the public TextNode property, so it affects whichever node is currently
		/// assigned there.
		/// </summary>
		public void SetRewardText(string text) => TextNode.ChangeText(text);
	}
}
