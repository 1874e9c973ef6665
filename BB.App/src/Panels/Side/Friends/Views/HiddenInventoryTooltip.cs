/*
 * Tooltip that FriendsPanelPopup shows when the lock button on a private friend's inventory is
 * released; its layout comes from the banner.object scene resource.
 */
using BB.Assets;
using BB.UI;
using BB.UI.Controls;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.App.Panels.Side.Friends.Views
{
	[SceneResource("builtin/hud/friends", "banner.object")]
	public class HiddenInventoryTooltip : OneWayTooltip
	{
		private ControlNode _message_banner;

		public HiddenInventoryTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager,
			InputManager inputManager)
			: base(rootNode, contentManager, inputManager)
		{
		}

		protected override Rectangle GetBoundingRect()
		{
			// The rectangle starts at the negated origin and takes the content's size, so origin
			// (50, 20) and size 100x40 span (-50, -20) to (50, 20).
			return new Rectangle(Vector2D.Zero - Content.TransformModel.Origin, Content.BoundingRect.Size());
		}

		protected override void InitializeComponents()
		{
			_message_banner = _rootNode.FindById<ControlNode>("message_banner");
			base.InitializeComponents();
		}
	}
}
