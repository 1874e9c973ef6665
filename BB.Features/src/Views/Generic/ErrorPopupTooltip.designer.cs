using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB;
using BB.Assets;
using BB.UI;
using BB.UI.Controls;
using BB.MonosyneExt;
using PackageAttributes;

namespace BB.Features.Views.Generic
{
	[SceneResource("builtin/features/popups/shared/error", "tooltip.object")]
	internal class ErrorPopupTooltip : OneWayTooltip
	{
		public ErrorPopupTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager)
			: base(rootNode, contentManager, inputManager) { }

		protected override Rectangle GetBoundingRect()
		{
			return new Rectangle(0, 0, 0, 0);
		}
	}
}
