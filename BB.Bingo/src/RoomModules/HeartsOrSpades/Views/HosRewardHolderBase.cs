/*
 * Keeps a reward icon in one of two slots, centered or labeled. Each slot pairs a control node,
 * whose states animate the icon, with a container that holds it. The Switch methods change which
 * pair RewardIconComponentsHolder and RewardIconPlaceHolder point at. The Set...RewardIcon methods
 * pick a slot and add the view to it, and the Show and Hide methods act only once a view has been
 * set.
 */
using Monosyne.Actions;
using BB.Assets;
using Monosyne.Layouts.Segments;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Views
{
	internal abstract class HosRewardHolderBase : IHosRewardHolder
	{
		private const string RewardIconPlaceholderId = "icon_ph";
		private const string RewardCenteredStatesPlaceholderId = "icon_center_states";
		private const string RewardLabeledStatesPlaceholderId = "icon_states";

		private readonly ControlNode _rewardCenteredStatesPlaceholder;
		private readonly ControlNode _rewardLabeledStatesPlaceholder;
		private readonly ContainerNode _rewardCenteredIconPlaceholder;
		private readonly ContainerNode _rewardLabeledIconPlaceholder;
		/// <summary>
		/// Null, like RewardIconPlaceHolder, until a Set...RewardIcon call picks a slot. Subclasses
		/// run their icon animations through it.
		/// </summary>
		protected ControlNode RewardIconComponentsHolder;

		private bool RewardViewActive => RewardView != null;

		public ContainerNode RewardIconPlaceHolder { get; private set; }
		public IContentView RewardView { get; private set; }

		/// <summary>
		/// The centered icon container is found inside the centered states node, while the labeled
		/// one is searched for from the root.
		/// </summary>
		protected HosRewardHolderBase(ContainerNode rootNode)
		{
			_rewardCenteredStatesPlaceholder = rootNode.FindById<ControlNode>(RewardCenteredStatesPlaceholderId);
			_rewardLabeledStatesPlaceholder = rootNode.FindById<ControlNode>(RewardLabeledStatesPlaceholderId);
			_rewardCenteredIconPlaceholder = _rewardCenteredStatesPlaceholder.FindById<ContainerNode>(RewardIconPlaceholderId);
			_rewardLabeledIconPlaceholder = rootNode.FindById<ContainerNode>(RewardIconPlaceholderId);
		}

		public abstract AbstractAction GetScaleUpRewardIconAction();
		public abstract void SetRewardText(string text);

		/// <summary>
		/// Only changes which slot the fields point at. The existing RewardView stays where it is,
		/// but later icon animations target the labeled slot.
		/// </summary>
		public virtual void ShowRewardText()
		{
			if (RewardViewActive)
				SwitchToLabeleldIconState();
		}

		public virtual void HideRewardText()
		{
			if (RewardViewActive)
				SwitchToCentredRewardIconState();
		}

		/// <summary>
		/// The slot is chosen before the view is stored and added, so the view goes into the
		/// labeled container, scaled with AutoFit.
		/// </summary>
		public virtual void SetLabeledRewardIcon(IContentView rewardView)
		{
			SwitchToLabeleldIconState();
			RewardView = rewardView;
			RewardIconPlaceHolder.AddWithScaling(rewardView, StretchMode.AutoFit);
		}

		public virtual void SetCenteredRewardIcon(IContentView rewardView)
		{
			SwitchToCentredRewardIconState();
			RewardView = rewardView;
			RewardIconPlaceHolder.AddWithScaling(rewardView, StretchMode.AutoFit);
		}

		/// <summary>
		/// Changes only the visibility of the view's content, and does nothing while no view is
		/// set.
		/// </summary>
		public void ShowRewardView()
		{
			if (RewardViewActive)
				RewardView.Content.Visible = true;
		}

		public void HideRewardView()
		{
			if (RewardViewActive)
				RewardView.Content.Visible = false;
		}

		private void SwitchToCentredRewardIconState()
		{
			RewardIconComponentsHolder = _rewardCenteredStatesPlaceholder;
			RewardIconPlaceHolder = _rewardCenteredIconPlaceholder;
		}

		private void SwitchToLabeleldIconState()
		{
			RewardIconComponentsHolder = _rewardLabeledStatesPlaceholder;
			RewardIconPlaceHolder = _rewardLabeledIconPlaceholder;
		}
	}
}
