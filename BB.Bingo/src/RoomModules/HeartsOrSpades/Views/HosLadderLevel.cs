/*
 * Drives one ladder level's visuals through state changes on the level root's control component.
 * Activate, Hide and Disable call ToState directly, while the Get...Action methods return
 * ChangeStateAndWait actions for the caller to run. It extends the reward-holder base with the
 * level's reward text, an old-reward text and a labeled icon holder found under the level root.
 * The text node kept by SetRewardText is the one that ShowRewardText and HideRewardText toggle.
 */
using BB.Assets;
using BB.Bingo.RoomModules.HeartsOrSpades.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Views
{
#pragma warning disable 649
	internal class HosLadderLevel : HosRewardHolderBase, IHosLadderLevel
	{
		private const string RewardId = "reward";
		private const string OldRewardId = "reward_old";
		private const string RewardTextId = "reward_txt";
		private const string OldRewardOnContainerState = "on";
		private const string WinState = "win";
		private const string HideStateId = "hide";
		private const string WinEndState = "win_end";
		private const string ActivateStateId = "activate";
		private const string ActivatedStateId = "activated";
		private const string IconAnimStateId = "anim";
		private const string DisableStateId = "dis";
		private const string RewardLabeledStatesPlaceholderId = "icon_states";

		private readonly ContainerNode _rootNode;
		private readonly Parameters _parameters;

		/// <summary>
		/// Every level-wide state change, such as win, hide, dis or activate, goes through this
		/// holder.
		/// </summary>
		private readonly Monosyne.Scene.Components.IControlComponentHolder _rootNodeComponentsHolder;

		private readonly ContainerNode _rewardNode;
		private readonly ContainerNode _oldRewardNode;
		private readonly Monosyne.Scene.Components.IControlComponentHolder _oldRewardComponentsHolder;
		/// <summary>
		/// Null until SetRewardText runs, so before that ShowRewardText and HideRewardText only
		/// switch the base icon slots.
		/// </summary>
		private AbstractTextRendererNode _textNode;

		/// <summary>
		/// Each node is looked up once here. The old-reward holder is searched inside the
		/// old-reward node, using that node's own id.
		/// </summary>
		public HosLadderLevel(ContainerNode rootNode, Parameters parameters) : base(rootNode)
		{
			_rootNode = rootNode;
			_parameters = parameters;

			_rootNodeComponentsHolder = rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>(rootNode.Id);

			_rewardNode = rootNode.FindById<ContainerNode>(RewardId);
			_oldRewardNode = rootNode.FindById<ContainerNode>(OldRewardId);
			_oldRewardComponentsHolder = _oldRewardNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>(OldRewardId);
		}

		public int DrawOrder
		{
			get => _rootNode.DrawOrder;
			set => _rootNode.DrawOrder = value;
		}

		public AbstractAction GetWinEndAction()
		{
			return _rootNodeComponentsHolder.ChangeStateAndWait(WinEndState);
		}

		/// <summary>
		/// Plays the icon animation state on whichever icon holder is current, centered or labeled,
		/// so an icon must already have been set.
		/// </summary>
		public override AbstractAction GetScaleUpRewardIconAction()
		{
			return RewardIconComponentsHolder.ChangeStateAndWait(IconAnimStateId);
		}

		public override void SetRewardText(string text)
		{
			SetRewardTextAtNode(_rewardNode, text);
		}

		public override void ShowRewardText()
		{
			base.ShowRewardText();

			if (_textNode != null)
				_textNode.Visible = true;
		}

		public override void HideRewardText()
		{
			base.HideRewardText();

			if (_textNode != null)
				_textNode.Visible = false;
		}

		/// <summary>
		/// Points the icon holder at the icon_states node under the level root, then the base
		/// switches to its labeled slot.
		/// </summary>
		public override void SetLabeledRewardIcon(IContentView rewardView)
		{
			RewardIconComponentsHolder = _rootNode.FindById<ControlNode>(RewardLabeledStatesPlaceholderId);

			base.SetLabeledRewardIcon(rewardView);
		}

		public void Activate()
		{
			_rootNodeComponentsHolder.ToState(ActivatedStateId);
		}

		public void Hide()
		{
			_rootNodeComponentsHolder.ToState(HideStateId);
		}

		public void Disable()
		{
			_rootNodeComponentsHolder.ToState(DisableStateId);
		}

		public AbstractAction GetActivateAction()
		{
			return _rootNodeComponentsHolder.ChangeStateAndWait(ActivateStateId);
		}

		public AbstractAction GetHideAction()
		{
			return _rootNodeComponentsHolder.ChangeStateAndWait(HideStateId);
		}

		public AbstractAction GetWinAction()
		{
			return _rootNodeComponentsHolder.ChangeStateAndWait(WinState);
		}

		/// <summary>
		/// Puts the old-reward container into its on state and then writes the text. The text node
		/// is looked up again on every call.
		/// </summary>
		public void SetOldRewardText(string text)
		{
			_oldRewardComponentsHolder.ToState(OldRewardOnContainerState);
			_oldRewardNode.FindById<AbstractTextRendererNode>(RewardTextId).SetText(text);
		}

		/// <summary>
		/// Keeps the found text node for later toggling, and reapplies the configured horizontal
		/// alignment every time the text is set.
		/// </summary>
		private void SetRewardTextAtNode(AbstractNode textNodeContainer, string rewardText)
		{
			_textNode = textNodeContainer.FindById<AbstractTextRendererNode>(RewardTextId);
			_textNode.SetText(rewardText);
			_textNode.TextRenderer.HorizontalAlignment = _parameters.RewardTextAlignment;
		}

		/// <summary>
		/// Per-level options. RewardTextAlignment defaults to right alignment.
		/// </summary>
		public class Parameters
		{
			public HAlignment RewardTextAlignment = HAlignment.Right;
		}
	}
}
