/*
 * Gift center tooltip that shows either a bulleted list of user names or one friend's restriction
 * description in a single multiline text node, and opens by sending show_up or show_down to the
 * tooltip node's state machine when the base class picks a direction.
 */
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using BB.Features.GiftCenter.Models;
using BB.MonosyneExt;
using BB.UI;
using BB.UI.Controls;
using PackageAttributes;
using System;
using System.Threading.Tasks;

namespace BB.Features.GiftCenter.Views
{
    [SceneResource("external/features/gift_center/gift_center", "tooltip.object")]
    public class GenericGiftCenterTooltip : TwoWayTooltip, IGiftCenterTooltip
	{
		private const char SpecialChar = '\u2022';

		private ControlNode _tooltip;
		private MultilineTtfTextNode _tf_text;

		public GenericGiftCenterTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager)
			: base(rootNode, contentManager, inputManager)
		{
		}

		/// <summary>
		/// Each name gets a bullet prefix, one per line: {"a","b"} becomes "•a\n•b". An empty array
		/// leaves a lone bullet.
		/// </summary>
		public void SetUsersText(string[] users)
		{
			_tf_text.SetText(SpecialChar + String.Join($"\n{SpecialChar}", users));
		}

		public void SetFriend(FriendViewModel friendViewModel)
		{
			_tf_text.SetText(friendViewModel.RestrictionDescription);
		}

		protected override Rectangle GetBoundingRect()
		{
			return Content.BoundingRect;
		}

		protected override void ShowTooltipFromTop()
		{
			_tooltip.StateMachine.SendEvent("show_up");
		}

		protected override void ShowTooltipFromBottom()
		{
			_tooltip.StateMachine.SendEvent("show_down");
		}

		private void Tooltip_ShowDown()
		{
			_tooltip.StateMachine.SendEvent("show_down");
		}

		private Task Tooltip_ShowDown_Async()
		{
			return SendEventAsync(_tooltip, "show_down");
		}

		private void Tooltip_ShowUp()
		{
			_tooltip.StateMachine.SendEvent("show_up");
		}

		private Task Tooltip_ShowUp_Async()
		{
			return SendEventAsync(_tooltip, "show_up");
		}

		/// <summary>
		/// tf_text is searched inside the tooltip node, so that lookup must follow the first; both
		/// fields are set before the base initialization runs.
		/// </summary>
		protected override void InitializeComponents()
		{
			_tooltip = _rootNode.FindById<ControlNode>("tooltip");
			_tf_text = _tooltip.FindById<MultilineTtfTextNode>("tf_text");
			base.InitializeComponents();
		}
	}
}
